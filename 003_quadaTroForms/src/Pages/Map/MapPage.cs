/*
 * A map page that draws the own aircraft, the planned route and procedures, the flown track,
 * weather, and one merged traffic layer built from sim scans, ATC traffic and connected players.
 * It also has an airport view that shows taxi plans. Two timers refresh the own position every 200
 * ms and scan sim traffic every 2 s, and both run only while the page is active. Events from the
 * stores, settings, license, SimBrief, AtcMap and TaxiPlan redraw the layers they affect, and the
 * cross-thread ones are posted to the UI thread. Traffic merging drops the own aircraft and
 * aircraft the program placed itself, then pairs sim sightings with ATC aircraft by id, name and
 * finally nearest position. The map center and zoom are saved to a JSON file and restored on the
 * next run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using quadaTro.Controls;
using quadaTro.Core.Aircraft;
using quadaTro.Core.Atc;
using quadaTro.Core.Airport;
using quadaTro.Core.Auth;
using License = quadaTro.Core.Auth.License;
using quadaTro.Core.I18n;
using quadaTro.Core.Plan;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Core.Traffic;
using quadaTro.Functions.FlightPath;
using Serilog;

namespace quadaTro.Forms.Pages.Map;

[Page("map", "map", 2, Icon = "MapOutline")]
public sealed class MapPage : PageBase
{
    /// <summary>
    /// Radius of each sim object scan: 100,000 m, that is 100 km around the own aircraft.
    /// </summary>
    private const uint TrafficRadiusMeters = 100000;
    /// <summary>A sighting within this of the own position is the own aircraft.</summary>
    private const double OwnAircraftExclusionMeters = 75;

    /// <summary>
    /// One entry in the layers menu. Checked is the current state and Changed redraws the affected
    /// layer after the menu flips it. Entries with Visible false are left out of the menu, and
    /// ApplyVisibility unchecks them.
    /// </summary>
    private sealed class MapToggle
    {
        public string Key = "";
        public bool Checked;
        public Action Changed = () => { };
        public bool Visible = true;
    }

    /// <summary>
    /// The sim connection, which supplies variables, connection state, aircraft names and object
    /// scans.
    /// </summary>
    private readonly ISimHost host;
    private readonly MapStore store;
    private readonly UserSettings settings;
    private readonly MapView map;
    private readonly SkTabStrip layer;
    /// <summary>
    /// Layer toggles; each starts from its saved setting in the constructor.
    /// </summary>
    private readonly MapToggle route, follow, track, traffic, players, weather, cloud;
    private readonly MapToggle[] toggles;
    private readonly SkKey layersButton;
    private readonly LiveTrafficStore liveTraffic;
    private readonly ISimApronObjects apronObjects;
    private readonly IAircraftSystems aircraft;
    private readonly ISimVar lat, lon, heading, altitude;
    private readonly ProcedurePanel procedures;
    private readonly SkPanel procedurePanel;
    private readonly SkKey procedureButton;
    private readonly SkTabStrip viewSwitch, orientSwitch, modeSwitch;
    private readonly SkKey autoButton;
    private readonly SkKey clearButton;
    /// <summary>
    /// True while the airport view is shown; it is changed only through SetAirportMode.
    /// </summary>
    private bool airportMode;
    /// <summary>
    /// Set by OnActivated and cleared by OnDeactivated; redraws and timer work return early while
    /// it is false.
    /// </summary>
    private bool active;
    /// <summary>
    /// Refreshes the own aircraft symbol five times a second.
    /// </summary>
    private readonly System.Windows.Forms.Timer aircraftTimer = new() { Interval = 200 };
    private readonly System.Windows.Forms.Timer trafficTimer = new() { Interval = 2000 };
    /// <summary>
    /// Departure and arrival procedures last reported by the procedure panel; empty until it raises
    /// RoutesChanged.
    /// </summary>
    private ProcedureRoute departureRoute = ProcedureRoute.Empty, arrivalRoute = ProcedureRoute.Empty;
    /// <summary>
    /// scanning keeps a 2 s tick from starting a scan while an earlier scan (up to 3 s) is still
    /// awaited; placed records that the map has been centered on the aircraft once.
    /// </summary>
    private bool scanning, placed;
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>The last scan; traffic is drawn from it rather than waiting
    /// for the next scan.</summary>
    private IReadOnlyList<SimObjectSighting> scanned = [];
    /// <summary>
    /// MinValue makes the first age enormous, so nothing is drawn from scanned until a real scan
    /// completes.
    /// </summary>
    private DateTime scannedAt = DateTime.MinValue;
    /// <summary>
    /// A scan older than this many seconds is treated as empty rather than drawn.
    /// </summary>
    private const double ScanStaleSeconds = 10;
    /// <summary>The sim's object id of the own aircraft, learned from a sighting at its position.
    /// Cleared when the sim disconnects.</summary>
    private uint ownObjectId;
    private static readonly ILogger log = Log.ForContext<MapPage>();
    /// <summary>
    /// Starts five seconds in the past so the first view change is saved at once.
    /// </summary>
    private int lastViewSave = Environment.TickCount - 5000;

    /// <summary>
    /// Builds the controls and layout, wires every event, and restores the saved view before the
    /// page is first shown.
    /// </summary>
    public MapPage(ISimHost host, MapStore store, SettingsStore settingsStore, ProcedureRouteService procedureRoutes, LiveTrafficStore liveTraffic, ISimApronObjects apronObjects, Core.Airport.IAircraftShapes shapes, IAircraftSystems aircraft)
    {
        this.host = host;
        this.liveTraffic = liveTraffic;
        this.apronObjects = apronObjects;
        this.aircraft = aircraft;
        this.store = store;
        settings = settingsStore.Current;
        // Sim variables read by name and unit; HasPosition and ShowAircraft read their HasValue
        // and Value.
        lat = host.Var("S:PLANE LATITUDE|degree");
        lon = host.Var("S:PLANE LONGITUDE|degree");
        heading = host.Var("S:PLANE HEADING DEGREES TRUE|degree");
        altitude = host.Var("S:PLANE ALTITUDE|feet");
        map = new MapView { Shapes = shapes };
        // A zoom-only change updates the store but does not save the view file.
        map.ZoomChanged += z => store.Zoom = z;
        map.ViewChanged += (la, lo, z) =>
        {
            store.CenterLatitude = la;
            store.CenterLongitude = lo;
            store.Zoom = z;
            // Panning/zooming fires continuously; saving once every five seconds is light enough.
            if (Environment.TickCount - lastViewSave >= 5000) SaveView();
        };
        // Must run before OnFirstShown, which falls back to the stored center when there is no
        // live position.
        LoadView();

        layer = new SkTabStrip { Style = SkStripStyle.Button, FontPx = 9, Pad = 2, Gap = 2 };
        layer.SetItems(["airport.map.street", "airport.map.satellite"]);
        layer.SelectedIndex = 0;
        // Index 1 is satellite; any other index is street.
        layer.SelectedChanged += (_, i) => map.Layer = i == 1 ? MapLayer.Satellite : MapLayer.Street;

        // The traffic and players toggles share ShowMergedTraffic because both are drawn in one
        // traffic layer.
        route = Check("mapShowRoute", settings.ShowRoute, ShowRoute);
        // The lambda reads the follow field only when the menu invokes it, after the field has
        // been assigned.
        follow = Check("mapFollowAircraft", settings.FollowAircraft, () => map.Follow = follow.Checked);
        track = Check("mapShowAircraftTrack", settings.ShowAircraftTrack, ShowTrack);
        traffic = Check("mapShowOtherAircraft", settings.ShowOtherAircraft, ShowMergedTraffic);
        players = Check("mapShowOtherPlayers", settings.ShowOtherPlayers, ShowMergedTraffic);
        weather = Check("mapShowWeatherRadar", settings.ShowWeatherRadar, ShowWeather);
        cloud = Check("mapShowCloud", settings.ShowCloudCover, ShowWeather);

        // Weather and cloud are offered only with an active subscription; ApplyVisibility
        // re-checks this when License.Changed fires.
        weather.Visible = cloud.Visible = SubscriptionStatus.IsActive();
        toggles = [route, follow, track, traffic, players, weather, cloud];

        layersButton = Ui.Button("map.layers", "LayersOutline", Kind.Default);
        layersButton.Click += (_, _) => ShowLayersMenu();

        procedures = new ProcedurePanel(procedureRoutes);
        procedures.RoutesChanged += (dep, arr) =>
        {
            departureRoute = dep;
            arrivalRoute = arr;
            ShowRoute();
        };
        // Hidden at first; the button flips its visibility and asks for a new layout so the 250 px
        // column appears or goes.
        procedurePanel = new SkPanel { Title = "map.procedures", Content = procedures, Visible = false };
        procedureButton = Ui.Button("map.procedures", "ListOutline", Kind.Default);
        procedureButton.Click += (_, _) =>
        {
            procedurePanel.Visible = !procedurePanel.Visible;
            InvalidateMeasure();
        };

        // Hidden until ShowTaxiPlan finds an airport plan that can be shown.
        viewSwitch = new SkTabStrip { Style = SkStripStyle.Button, FontPx = 9, Pad = 2, Gap = 2, Visible = false };
        viewSwitch.SetItems(["map.view.map", "map.view.airport"]);
        viewSwitch.SelectedIndex = 0;
        viewSwitch.SelectedChanged += (_, i) => SetAirportMode(i == 1);
        orientSwitch = new SkTabStrip { Style = SkStripStyle.Button, FontPx = 9, Pad = 2, Gap = 2, Visible = false };
        orientSwitch.SetItems(["map.orient.north", "map.orient.heading"]);
        orientSwitch.SelectedIndex = settings.AirportMapHeadingUp ? 1 : 0;
        // The heading-up choice goes to both the saved setting and the map.
        orientSwitch.SelectedChanged += (_, i) => settings.AirportMapHeadingUp = map.AirportHeadingUp = i == 1;
        map.AirportHeadingUp = settings.AirportMapHeadingUp;
        modeSwitch = new SkTabStrip { Style = SkStripStyle.Button, FontPx = 9, Pad = 2, Gap = 2, Visible = false };
        modeSwitch.SetItems(["map.taxi.mode.atc", "map.taxi.mode.manual"]);
        // Index 0 means following ATC and 1 means manual; a switch re-applies the controls so that
        // the auto and clear buttons and editing show only in manual mode.
        modeSwitch.SelectedIndex = settings.AirportTaxiFollowAtc ? 0 : 1;
        modeSwitch.SelectedChanged += (_, i) => { settings.AirportTaxiFollowAtc = i == 0; ApplyAirportControls(); };
        autoButton = Ui.Button("map.taxi.auto", "NavigateOutline", Kind.Default);
        autoButton.Visible = false;
        // Taxi commands are posted to TaxiPlan, and their results come back through
        // TaxiPlan.Changed.
        autoButton.Click += (_, _) => TaxiPlan.Post(new TaxiPlanCommand { Kind = TaxiPlanCommandKind.Auto });
        clearButton = Ui.Button("map.taxi.clear", "TrashOutline", Kind.Default);
        clearButton.Visible = false;
        clearButton.Click += (_, _) => TaxiPlan.Post(new TaxiPlanCommand { Kind = TaxiPlanCommandKind.Clear });
        // Clicks in the airport map become waypoints, with the hit tolerance the map reports.
        map.AirportClicked += (la, lo, tol) => TaxiPlan.Post(new TaxiPlanCommand
        {
            Kind = TaxiPlanCommandKind.AddWaypoint,
            Lat = la,
            Lon = lo,
            ToleranceMeters = tol
        });

        // The header holds the view switch on the left, a fill spacer, and this toolbar on the
        // right; the page puts the map panel beside a fixed 250 px procedure column.
        var toolbar = new Flex { Horizontal = true, Gap = 8 };
        toolbar.Add(autoButton, FlexSize.Content, 20);
        toolbar.Add(clearButton, FlexSize.Content, 20);
        toolbar.Add(modeSwitch, FlexSize.Content, 20);
        toolbar.Add(orientSwitch, FlexSize.Content, 20);
        toolbar.Add(layersButton, FlexSize.Content, 20);
        toolbar.Add(procedureButton, FlexSize.Content, 20);
        toolbar.Add(layer, FlexSize.Content, 20);
        var head = new Flex { Horizontal = true, Gap = 12 };
        head.Add(viewSwitch, FlexSize.Content, 20);
        head.Add(new Flex(), FlexSize.Fill(1));
        head.Add(toolbar, FlexSize.Content);
        var page = new Flex { Horizontal = true, Gap = 4 };
        page.Add(new SkPanel { Header = head, HeaderFill = true, Content = map }, FlexSize.Fill(1));
        page.Add(procedurePanel, FlexSize.Px(250));
        Content = page;

        aircraftTimer.Tick += (_, _) => ShowAircraft();
        // The scanning flag stops overlapping scans when a scan outlasts the 2 s interval.
        trafficTimer.Tick += async (_, _) => await ScanTraffic();

        store.PropertyChanged += OnStoreChanged;
        // Only a change to Players triggers a redraw; other store properties are ignored.
        liveTraffic.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(LiveTrafficStore.Players)) ShowMergedTraffic(); };
        // Handlers for these shared sources are posted to the UI thread before they touch
        // controls.
        SimBrief.Changed += (_, _) => UiThread.Post(() =>
        {
            ShowRoute();
            procedures.LoadPlan(SimBrief.Current);
        });
        settings.PropertyChanged += OnSettingsChanged;
        License.Changed += _ => UiThread.Post(ApplyVisibility);
        // ATC and taxi updates are skipped while inactive, because OnActivated redraws those
        // layers anyway.
        AtcMap.Changed += (_, _) => UiThread.Post(() =>
        {
            if (!active) return;
            ShowTaxiRoute();
            ShowMergedTraffic();
        });
        TaxiPlan.Changed += (_, _) => UiThread.Post(() => { if (active) ShowTaxiPlan(); });
        // Sets the initial visibility of the weather and player toggles; the traffic redraw it
        // calls returns at once because the page is not active yet.
        ApplyVisibility();
    }

    /// <summary>
    /// Creates a toggle from its menu text key, its saved state and its redraw action.
    /// </summary>
    private static MapToggle Check(string key, bool initial, Action changed)
        => new() { Key = key, Checked = initial, Changed = changed };

    /// <summary>The layer toggles as a menu of checkboxes; hidden toggles are left out.</summary>
    private void ShowLayersMenu()
    {
        // The menu callback indexes this filtered list, so i refers to the visible toggles in
        // order, not to the toggles array.
        var shown = toggles.Where(t => t.Visible).ToList();
        SkMenu.ShowChecks(layersButton.Surface!, layersButton.ScreenBounds,
            [.. shown.Select(t => Tr.T(t.Key))],
            [.. shown.Select(t => t.Checked)],
            (i, on) => { shown[i].Checked = on; shown[i].Changed(); });
    }

    /// <summary>
    /// Chooses the first center from the live position, then the stored center, then a fixed
    /// default point, all at the stored zoom.
    /// </summary>
    protected override void OnFirstShown()
    {
        if (HasPosition) map.SetView(lat.Value, lon.Value, store.Zoom);
        else if (store.CenterLatitude is { } la && store.CenterLongitude is { } lo) map.SetView(la, lo, store.Zoom);
        else map.SetView(35.5494, 139.7798, store.Zoom);
        // When there was no live position yet, ShowAircraft centers the map once the first
        // position arrives.
        placed = HasPosition;
        map.Follow = follow.Checked;
        ShowRoute();
        ShowTrack();
        ShowWeather();
        procedures.LoadPlan(SimBrief.Current);
    }

    /// <summary>Timers only while the page is being looked at, and the position once on
    /// arrival.</summary>
    public override void OnActivated()
    {
        // Redraws every live layer before the timers start, so the page does not wait for the
        // first tick.
        base.OnActivated();
        active = true;
        ApplyVisibility();
        ShowAircraft();
        ShowTaxiPlan();
        ShowTaxiRoute();
        ShowMergedTraffic();
        aircraftTimer.Start();
        trafficTimer.Start();
    }

    public override void OnDeactivated()
    {
        base.OnDeactivated();
        // The view is saved here as well as by the five-second throttle, so the last pan is kept.
        SaveView();
        active = false;
        // Dropping the scan keeps stale traffic from being drawn when the page is shown again.
        scanned = [];
        aircraftTimer.Stop();
        trafficTimer.Stop();
    }

    /// <summary>
    /// Only a change to Track is acted on.
    /// </summary>
    private void OnStoreChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(MapStore.Track)) ShowTrack();
    }

    private void OnSettingsChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            // ShowOtherPlayers controls whether the players toggle exists at all.
            case nameof(UserSettings.ShowOtherPlayers): ApplyVisibility(); break;
            // ShowTaxiPlan also calls ShowTaxiRoute, so both taxi layers follow the setting.
            case nameof(UserSettings.NatcMapTaxiRoute): ShowTaxiPlan(); break;
        }
    }

    /// <summary>
    /// Matches toggle visibility to the subscription and the settings, unchecks hidden toggles,
    /// then redraws weather and traffic.
    /// </summary>
    private void ApplyVisibility()
    {
        var unlocked = SubscriptionStatus.IsActive();
        // A weather toggle that was hidden and is now unlocked takes its saved state again; for
        // example, after a subscription lapses and returns, ShowWeatherRadar decides whether radar
        // is on.
        if (unlocked && !weather.Visible)
        {
            weather.Checked = settings.ShowWeatherRadar;
            cloud.Checked = settings.ShowCloudCover;
        }
        weather.Visible = cloud.Visible = unlocked;
        if (!unlocked) weather.Checked = cloud.Checked = false;
        ShowWeather();

        players.Visible = settings.ShowOtherPlayers;
        // A hidden toggle is also unchecked so its layer stops drawing.
        if (!traffic.Visible && traffic.Checked) traffic.Checked = false;
        if (!players.Visible && players.Checked) players.Checked = false;
        ShowMergedTraffic();
    }

    private void ShowWeather() => map.ShowWeather(weather.Checked, cloud.Checked);

    /// <summary>
    /// A position of exactly 0,0 counts as no position, as do a disconnected sim or missing values.
    /// </summary>
    private bool HasPosition => host.State == SimConnectionState.Connected && lat.HasValue && lon.HasValue
        && (lat.Value != 0 || lon.Value != 0);

    /// <summary>
    /// Runs every 200 ms while active and clears the symbol whenever there is no position.
    /// </summary>
    private void ShowAircraft()
    {
        if (!active) return;
        if (!HasPosition)
        {
            map.ClearAircraft();
            return;
        }
        // Prefers the ICAO type from the aircraft systems, then the sim's ATC model, and adds a
        // source suffix taken from the aircraft title.
        var type = aircraft.Current?.Identity?.IcaoType ?? "";
        map.ShowAircraft(lat.Value, lon.Value, heading.Value,
            WithSource(type.Length > 0 ? type : host.AtcModel, host.AircraftTitle));
        // Centers the map only on the first valid position after the page was shown without one.
        if (!placed)
        {
            placed = true;
            map.SetView(lat.Value, lon.Value, store.Zoom);
        }
    }

    /// <summary>
    /// Passing null clears the track when the toggle is off.
    /// </summary>
    private void ShowTrack() => map.ShowTrack(track.Checked ? store.Track : null);

    /// <summary>The planned route: the filed track, and the
    /// departure/arrival procedures.</summary>
    private void ShowRoute()
    {
        // The list is always passed, even when empty, so that unchecking the route clears the
        // drawn lines.
        var lines = new List<MapView.RouteLine>();
        if (route.Checked)
        {
            // Needs at least two filed points; points with NaN coordinates are dropped from the
            // line.
            if (SimBrief.Current?.RoutePoints is { Count: >= 2 } points)
                lines.Add(new MapView.RouteLine
                {
                    Points = [.. points.Where(p => !double.IsNaN(p.Lat) && !double.IsNaN(p.Lon))
                        .Select(p => (p.Ident, p.Lat, p.Lon))],
                    Color = "#22c55e",
                    Opacity = 0.35,
                    Weight = 5,
                    Labels = true
                });
            // Procedures are added after the filed route, departure in orange and arrival in blue.
            AddProcedure(lines, departureRoute, "#f97316");
            AddProcedure(lines, arrivalRoute, "#38bdf8");
        }
        map.ShowRouteLines(lines);
    }

    /// <summary>
    /// Skips a null route or one with fewer than two line points; line points carry no labels, and
    /// fixes carry their identifiers.
    /// </summary>
    private static void AddProcedure(List<MapView.RouteLine> lines, ProcedureRoute r, string color)
    {
        if (r is null || r.Line.Count < 2) return;
        lines.Add(new MapView.RouteLine
        {
            Points = [.. r.Line.Select(p => ("", p.Lat, p.Lon))],
            Fixes = [.. r.Fixes.Select(p => (p.Ident, p.Lat, p.Lon))],
            Color = color,
            Opacity = 0.35,
            Weight = 5,
            Labels = true
        });
    }

    /// <summary>The last map view, kept across runs.</summary>
    private static string ViewPath => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "quadaTro", "ui", "map-view.json");

    /// <summary>
    /// Restores center and zoom only when the store has no center yet. Each value is checked on its
    /// own, and any file or parse error leaves the defaults in place.
    /// </summary>
    private void LoadView()
    {
        if (store.CenterLatitude is not null) return;
        try
        {
            if (!File.Exists(ViewPath)) return;
            var root = JsonNode.Parse(File.ReadAllText(ViewPath));
            if (root is not JsonObject obj) return;
            // Gives null for a missing key or one that is not a number, so one bad field does not
            // discard the others.
            double? Num(string key) { try { return obj[key]?.GetValue<double>(); } catch (Exception) { return null; } }
            var la = Num("lat");
            var lo = Num("lon");
            var z = Num("zoom");
            // The center is kept only when the latitude is within ±90 and the longitude within
            // ±180.
            if (la is { } la2 && lo is { } lo2 && Math.Abs(la2) <= 90 && Math.Abs(lo2) <= 180)
            {
                store.CenterLatitude = la2;
                store.CenterLongitude = lo2;
            }
            // The zoom must be between 1 and 20 and is rounded; for example, 12.6 becomes 13.
            if (z is { } z2 && z2 is >= 1 and <= 20) store.Zoom = (int)Math.Round(z2);
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Writes the current center and zoom, using the same keys LoadView reads; it needs both
    /// coordinates, and write errors are ignored.
    /// </summary>
    private void SaveView()
    {
        if (store.CenterLatitude is null || store.CenterLongitude is null) return;
        // Stamped before writing, so the five-second throttle holds even when the write fails.
        lastViewSave = Environment.TickCount;
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ViewPath)!);
            var o = new JsonObject { ["lat"] = store.CenterLatitude.Value, ["lon"] = store.CenterLongitude.Value, ["zoom"] = store.Zoom };
            File.WriteAllText(ViewPath, o.ToJsonString());
        }
        catch (Exception) { }
    }

    /// <summary>Scans the sim's aircraft within the traffic radius while the traffic
    /// layer is shown.</summary>
    private async Task ScanTraffic()
    {
        // Does nothing while inactive, while a scan is in progress, or when the sim traffic layer
        // is off.
        if (!active || scanning || !traffic.Visible || !traffic.Checked) return;
        // When disconnected, the scan and the learned own object id are forgotten and the layer is
        // redrawn empty.
        if (host.State != SimConnectionState.Connected)
        {
            scanned = [];
            ownObjectId = 0;
            ShowMergedTraffic();
            return;
        }
        scanning = true;
        try
        {
            // A scan may take up to 3 s.
            var found = await host.ScanObjectsAsync(SimObjectKind.Aircraft, TrafficRadiusMeters, TimeSpan.FromSeconds(3));
            // The page may have been hidden, or the layer turned off, during the await; the result
            // is then discarded.
            if (!active || !traffic.Checked) return;
            scanned = found;
            scannedAt = DateTime.UtcNow;
            ShowMergedTraffic();
        }
        finally
        {
            // Reset in finally so that a failed scan does not block every later tick.
            scanning = false;
        }
    }

    /// <summary>Sim traffic, ATC traffic and connected players, drawn together.</summary>
    private void ShowMergedTraffic()
    {
        // Clears the traffic layer when the sim is disconnected or both traffic toggles are off.
        if (!active) return;
        var simLayer = traffic.Visible && traffic.Checked;
        var playerLayer = players.Visible && players.Checked;
        if (host.State != SimConnectionState.Connected || (!simLayer && !playerLayer))
        {
            map.ShowTraffic(null);
            return;
        }

        // Sim and ATC items come first and players are appended; the "player:" prefix keeps player
        // ids apart from numeric sim ids and "atc:" ids.
        var items = simLayer ? SimAndAtcTraffic() : [];
        if (playerLayer)
            items.AddRange(liveTraffic.Players.Select(p => new MapView.TrafficItem
            {
                Id = "player:" + p.ClientId,
                Kind = "player",
                Latitude = p.Latitude,
                Longitude = p.Longitude,
                Heading = p.Heading,
                Type = WithSource(p.IcaoType, p.Title),
                Name = p.Nickname.Length > 0 ? p.Nickname : p.Callsign,
                Label = p.Callsign.Length > 0 ? p.Callsign : p.Nickname,
                Info = PlayerInfo(p),
                Tier = p.Tier
            }));
        map.ShowTraffic(items);
    }

    /// <summary>Whether a sighting is the own aircraft: one at the own position, or one
    /// within the distance its ground speed covers since the scan that shares the own
    /// heading and altitude.</summary>
    private bool IsOwnAircraft(SimObjectSighting t, double ownLat, double ownLon, double ageSeconds)
    {
        // Within 75 m, the sighting is the own aircraft outright.
        var far = Meters(ownLat, ownLon, t.Latitude, t.Longitude);
        if (far <= OwnAircraftExclusionMeters) return Remember(t);
        // Allows for the aircraft having moved since the scan: ground speed in knots × 0.5144 m/s
        // × (age + 3 s) + 75 m. For example, 250 kt with a 1 s age gives 128.6 × 4 + 75 ≈ 589 m.
        var reportedAt = t.GroundSpeed * 0.5144 * (Math.Max(0, ageSeconds) + 3) + OwnAircraftExclusionMeters;
        if (far > reportedAt) return false;
        // Folds the heading difference into 0–180°; for example, 350° against 10° gives 20°, which
        // passes. The altitude must also be within 400 ft.
        var coupled = Math.Abs(((t.Heading - heading.Value) % 360 + 540) % 360 - 180) <= 20
            && Math.Abs(t.AltitudeFeet - altitude.Value) <= 400;
        return coupled && Remember(t);
    }

    /// <summary>
    /// Stores a non-zero object id so that later sightings with that id are filtered out by id
    /// alone; it always returns true so it can end the checks in IsOwnAircraft.
    /// </summary>
    private bool Remember(SimObjectSighting t)
    {
        if (t.ObjectId != 0 && ownObjectId != t.ObjectId)
        {
            ownObjectId = t.ObjectId;
            log.Debug("Map: own aircraft is sim object {ObjectId}", t.ObjectId);
        }
        return true;
    }

    /// <summary>Every sim aircraft on its sim position and every ATC aircraft, drawn at
    /// the position of the sim aircraft paired with it (by id, by tail number or callsign,
    /// otherwise the nearest with the same attitude and on-ground state), plus the sim
    /// aircraft matching nothing.</summary>
    private List<MapView.TrafficItem> SimAndAtcTraffic()
    {
        // Object ids of aircraft placed by live traffic and by the apron objects; these are never
        // drawn as sim traffic.
        var injected = new HashSet<uint>(liveTraffic.InjectedObjectIds);
        injected.UnionWith(apronObjects.OwnObjectIds());
        // ATC aircraft are used only when in the sim and not at 0,0.
        var atc = AtcMap.Current.Traffic.Where(a => a.InSim && (a.Latitude != 0 || a.Longitude != 0)).ToList();
        // These sets later hide unpaired sim aircraft that any ATC aircraft claims by object id,
        // tail number or callsign.
        var atcObjects = new HashSet<int>(atc.Where(a => a.SimObjectId > 0).Select(a => a.SimObjectId));
        var atcIds = new HashSet<string>(atc.SelectMany(a => new[] { a.TailNumber, a.Callsign })
            .Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()), StringComparer.OrdinalIgnoreCase);
        var hasPosition = HasPosition;
        var ownLat = hasPosition ? lat.Value : 0;
        var ownLon = hasPosition ? lon.Value : 0;
        var age = (DateTime.UtcNow - scannedAt).TotalSeconds;
        // A scan older than ten seconds counts as empty; object id 1, the remembered own id and
        // sightings at 0,0 are left out.
        var sim = (age <= ScanStaleSeconds ? scanned : [])
            .Where(t => t.ObjectId != 1 && t.ObjectId != ownObjectId && (t.Latitude != 0 || t.Longitude != 0))
            .Where(t => !hasPosition || !IsOwnAircraft(t, ownLat, ownLon, age))
            // Aircraft the program placed itself are left out.
            .Where(t => !injected.Contains(t.ObjectId))
            .ToList();
        // simOf maps each ATC aircraft to at most one sim sighting, and matched holds the
        // sightings already used.
        var simOf = new Dictionary<AtcTrafficAircraft, SimObjectSighting>();
        var matched = new HashSet<SimObjectSighting>();
        foreach (var t in sim)
        {
            // The ATC aircraft with this sim object id, else the one the sim report names.
            var a = atc.FirstOrDefault(x => x.SimObjectId > 0 && x.SimObjectId == (int)t.ObjectId)
                ?? (t.AtcId.Length > 0 ? atc.FirstOrDefault(x =>
                    string.Equals(x.TailNumber.Trim(), t.AtcId.Trim(), StringComparison.OrdinalIgnoreCase)
                    || string.Equals(x.Callsign.Trim(), t.AtcId.Trim(), StringComparison.OrdinalIgnoreCase)) : null);
            // If several sightings name the same ATC aircraft, the first one in scan order keeps
            // it.
            if (a is not null && !simOf.ContainsKey(a)) { simOf[a] = t; matched.Add(t); }
        }
        // The same aircraft by attitude and position when id and callsign both differ.
        var nearMisses = new List<(double meters, AtcTrafficAircraft atc, SimObjectSighting sim)>();
        foreach (var t in sim.Where(t => !matched.Contains(t)))
            foreach (var a in atc.Where(x => !simOf.ContainsKey(x)))
            {
                // A failed pair within 80 m is logged once per sim id and callsign, with the
                // fields that decide a match.
                if (SameAircraft(a, t, out var meters)) nearMisses.Add((meters, a, t));
                else if (meters < 80 && loggedNearMiss.Add($"{t.ObjectId}|{a.Callsign}"))
                    log.Information("Map: sim aircraft {ObjectId} ({AtcId}, {Model}) not paired with ATC {Callsign} ({Tail}, ATC object {AtcObject}): {Meters:0} m, ground sim {SimGround} / ATC {AtcGround}, heading sim {SimHdg:0} / ATC {AtcHdg:0}, ATC length {Len:0} m",
                        t.ObjectId, t.AtcId, t.AtcModel, a.Callsign, a.TailNumber, a.SimObjectId, meters, t.OnGround, a.OnGround, t.Heading, a.Heading, a.LengthMeters);
            }
        // Pairs the nearest candidates first, and each ATC aircraft and each sighting is used
        // once. For example, if ATC A is 30 m from sim X and ATC B is 50 m from X, A takes X and B
        // stays unpaired.
        foreach (var (meters, a, t) in nearMisses.OrderBy(x => x.meters))
            if (!simOf.ContainsKey(a) && !matched.Contains(t))
            {
                simOf[a] = t;
                matched.Add(t);
                // Each sim object's position pairing is logged once per page lifetime.
                if (loggedProximity.Add(t.ObjectId))
                    log.Debug("Map: sim aircraft {ObjectId} ({AtcId}) paired with ATC {Callsign} ({Tail}, ATC object {AtcObject}) by position, {Meters:0} m apart",
                        t.ObjectId, t.AtcId, a.Callsign, a.TailNumber, a.SimObjectId, meters);
            }

        // Unpaired sightings are drawn at their sim positions unless an ATC aircraft claims them
        // by id or name. The title moves into Info when the ATC id is the label.
        var items = sim.Where(t => !matched.Contains(t))
            .Where(t => !atcObjects.Contains((int)t.ObjectId) && (t.AtcId.Length <= 0 || !atcIds.Contains(t.AtcId.Trim())))
            .Select(t => new MapView.TrafficItem
            {
                Id = t.ObjectId.ToString(Inv),
                Latitude = t.Latitude,
                Longitude = t.Longitude,
                Heading = t.Heading,
                Type = SightingType(t),
                Label = t.AtcId.Length > 0 ? t.AtcId : t.Title,
                Info = (t.AtcId.Length > 0 ? t.Title + "  ·  " : "") + Speeds(t.GroundSpeed, t.OnGround, t.AltitudeFeet)
            }).ToList();
        // A sim aircraft drawn within 40 m of an ATC aircraft is logged once.
        foreach (var it in items)
            if (sim.FirstOrDefault(c => c.ObjectId.ToString(Inv) == it.Id) is { } s)
                foreach (var a in atc)
                {
                    // The ATC aircraft is compared at the position it will be drawn at, which is
                    // its paired sighting if there is one and otherwise its own position.
                    simOf.TryGetValue(a, out var twin);
                    var spread = Meters(s.Latitude, s.Longitude, twin?.Latitude ?? a.Latitude, twin?.Longitude ?? a.Longitude);
                    if (spread >= 40) continue;
                    if (loggedNearMiss.Add($"overlap|{s.ObjectId}|{a.Callsign}"))
                        log.Information("Map: sim aircraft {ObjectId} \"{Title}\" ({AtcId}, {Model}) drawn next to ATC {Callsign} ({Tail}, ATC object {AtcObject}, drawn from sim object {Drawn}): {Meters:0} m",
                            s.ObjectId, s.Title, s.AtcId, s.AtcModel, a.Callsign, a.TailNumber, a.SimObjectId,
                            twin is not null ? twin.ObjectId.ToString(Inv) : "engine position", spread);
                }
        // Every ATC aircraft is drawn, taking the position and heading of its paired sighting when
        // it has one. The id uses the sim object id, or the callsign when there is no object id.
        items.AddRange(atc.Select(a =>
        {
            simOf.TryGetValue(a, out var t);
            return new MapView.TrafficItem
            {
                Id = "atc:" + (a.SimObjectId > 0 ? a.SimObjectId.ToString(Inv) : a.Callsign),
                Kind = "atc",
                Latitude = t?.Latitude ?? a.Latitude,
                Longitude = t?.Longitude ?? a.Longitude,
                Heading = t?.Heading ?? a.Heading,
                Type = a.TypeCode.Length > 0 ? WithSource(a.TypeCode, t?.Title) : (t is not null ? SightingType(t) : ""),
                Label = a.Callsign.Length > 0 ? a.Callsign : a.TailNumber,
                Info = AtcInfo(a)
            };
        }));
        return items;
    }

    /// <summary>The model of a sighting: the sim's own designation ("A320"), else the
    /// ICAO type embedded in an "FSLTL ..." title, marked with its source.</summary>
    private static string SightingType(SimObjectSighting t)
    {
        // For example, a title "FSLTL A320 X" with an empty ATC model gives "A320@fsltl"; with no
        // type at all the result is empty.
        var type = t.AtcModel;
        if (type.Length == 0 && FsltlTitle.Match(t.Title) is { Success: true } m)
            type = m.Groups[1].Value;
        return type.Length > 0 ? type + ModelSource(t.Title) : "";
    }

    /// <summary>
    /// Matches "FSLTL" followed by a space or underscore, then three or four uppercase letters or
    /// digits ending at a word boundary.
    /// </summary>
    private static readonly Regex FsltlTitle = new(@"^FSLTL[ _]([A-Z0-9]{3,4})\b", RegexOptions.CultureInvariant);

    /// <summary>Marks a display model with its source: "@fsltl" for an FSLTL title,
    /// "@jf" for a Just Flight title, "@ifly" for a title naming iFly.</summary>
    private static string ModelSource(string title)
    {
        // The checks run in order and the first match wins, so an FSLTL title that also contains
        // "iFly" is marked "@fsltl".
        title ??= "";
        if (title.StartsWith("FSLTL", StringComparison.OrdinalIgnoreCase)) return "@fsltl";
        if (title.StartsWith("JustFlight", StringComparison.OrdinalIgnoreCase)
            || title.StartsWith("Just Flight", StringComparison.OrdinalIgnoreCase)) return "@jf";
        if (title.IndexOf("iFly", StringComparison.OrdinalIgnoreCase) >= 0) return "@ifly";
        return "";
    }

    /// <summary>Suffixes a display model with its source (no suffix when unknown).</summary>
    private static string WithSource(string type, string? title)
        => string.IsNullOrEmpty(type) ? "" : type + ModelSource(title ?? "");

    /// <summary>Whether an ATC aircraft and a sim sighting are one aircraft: the same
    /// on-ground state, then on the ground within its length (at least 40 m) and 45° of
    /// heading, in the air within 300 m and 300 ft. The distance is reported either way.</summary>
    private static bool SameAircraft(AtcTrafficAircraft a, SimObjectSighting t, out double meters)
    {
        // The distance is computed before any test so that callers can log it even when the pair
        // fails.
        meters = Meters(a.Latitude, a.Longitude, t.Latitude, t.Longitude);
        if (a.OnGround != t.OnGround) return false;
        // Folds the heading difference into 0–180°.
        var dh = Math.Abs(((a.Heading - t.Heading) % 360 + 540) % 360 - 180);
        // On the ground, the distance limit is the ATC length but at least 40 m; for example, a 35
        // m aircraft gets 40 m and a 60 m one gets 60 m.
        if (a.OnGround) return meters <= Math.Max(40, a.LengthMeters) && dh <= 45;
        return meters <= 300 && Math.Abs(a.AltitudeFeet - t.AltitudeFeet) <= 300;
    }

    /// <summary>
    /// Ids of sim objects whose position pairing has been logged; this set and the next are never
    /// cleared.
    /// </summary>
    private readonly HashSet<uint> loggedProximity = [];
    /// <summary>Each mismatching pair is reported once: the trace is meant to be read, not filled.</summary>
    private readonly HashSet<string> loggedNearMiss = [];

    /// <summary>The player's details: who they are, then how fast.</summary>
    private static string PlayerInfo(LivePlayer p)
    {
        // The nickname goes into the details only when the callsign is also set.
        var who = new List<string>();
        if (p.Nickname.Length > 0 && p.Callsign.Length > 0) who.Add(p.Nickname);
        // The free, permanent and subscription tiers are marked.
        if (p.Tier is "free" or "permanent" or "subscription") who.Add(Tr.T("liveTier." + p.Tier));
        if (p.IcaoType.Length > 0) who.Add(p.IcaoType);
        // Shown when either end is known; a missing end stays blank beside the arrow.
        if (p.Departure.Length > 0 || p.Arrival.Length > 0) who.Add($"{p.Departure} → {p.Arrival}");
        var lines = new List<string>();
        if (who.Count > 0) lines.Add(string.Join("  ·  ", who));
        // The speed line is always last.
        lines.Add(Speeds(p.GroundSpeed, p.OnGround, p.Altitude));
        return string.Join("\n", lines);
    }

    /// <summary>Ground speed and, when airborne, altitude; the on-ground text on the ground.</summary>
    private static string Speeds(double groundSpeed, bool onGround, double altitudeFeet)
        => $"GS {Math.Round(groundSpeed).ToString(Inv)} kt  ·  "
           + (onGround ? Tr.T("map.onGround") : $"{Math.Round(altitudeFeet).ToString("#,0", Inv)} ft");

    /// <summary>
    /// Builds ATC details in this order: identifiers, phase, status details, speeds, frequency. The
    /// tail number is left out when it equals the callsign, ignoring case.
    /// </summary>
    private static string AtcInfo(AtcTrafficAircraft a)
    {
        var lines = new List<string>();
        var ids = new List<string>();
        if (a.TypeCode.Length > 0) ids.Add(a.TypeCode);
        if (a.TailNumber.Length > 0 && !string.Equals(a.TailNumber, a.Callsign, StringComparison.OrdinalIgnoreCase))
            ids.Add(a.TailNumber);
        if (a.From.Length > 0 || a.To.Length > 0) ids.Add($"{a.From} → {a.To}");
        if (ids.Count > 0) lines.Add(string.Join("  ·  ", ids));
        // The status is preferred over the state as the phase line.
        var phase = a.Status.Length > 0 ? a.Status : a.State;
        if (phase.Length > 0) lines.Add(phase);
        lines.AddRange(a.StatusDetails.Where(d => !string.IsNullOrWhiteSpace(d)));
        lines.Add(Speeds(a.GroundSpeed, a.OnGround, a.AltitudeFeet));
        if (a.Frequency.Length > 0) lines.Add((a.FrequencyName.Length > 0 ? a.FrequencyName + "  " : "") + a.Frequency);
        return string.Join("\n", lines);
    }

    /// <summary>
    /// The ATC taxi route is shown only when the setting is on, the sim is connected, and the taxi
    /// plan is not drawing its own arrows; null clears it.
    /// </summary>
    private void ShowTaxiRoute()
    {
        if (!active) return;
        var show = settings.NatcMapTaxiRoute && host.State == SimConnectionState.Connected && !TaxiPlan.OwnsArrows;
        map.ShowTaxiRoute(show ? AtcMap.Current.TaxiRoute : null);
    }

    /// <summary>
    /// The airport view is offered only when connected, on the ground, with an ICAO code and
    /// airport geometry.
    /// </summary>
    private void ShowTaxiPlan()
    {
        var plan = TaxiPlan.Current;
        var available = host.State == SimConnectionState.Connected && plan.Icao.Length > 0 && plan.OnGround && plan.GeometryJson is not null;
        // Leaves the airport view when the plan is no longer available; SetAirportMode calls back
        // into ShowTaxiPlan with the view off, so this call returns.
        if (!available && airportMode)
        {
            viewSwitch.SelectedIndex = 0;
            SetAirportMode(false);
            return;
        }
        // The layout is recomputed only when the switch actually appears or disappears.
        if (viewSwitch.Visible != available)
        {
            viewSwitch.Visible = available;
            InvalidateMeasure();
        }
        // Airport geometry is drawn whenever the plan has an ICAO code, even in the normal map
        // view.
        map.ShowAirportMap(plan.Icao.Length > 0 ? plan.GeometryJson : null);
        var shown = host.State == SimConnectionState.Connected && plan.Icao.Length > 0 && (plan.Route.Count >= 2 || plan.Waypoints.Count > 0);
        // The route line needs the taxi setting; waypoints are passed only in the airport view.
        map.ShowTaxiPlan(shown && settings.NatcMapTaxiRoute ? plan.Route : null, shown && airportMode ? plan.Waypoints.Select(w => (w.Lat, w.Lon, w.Label)) : null);
        ShowTaxiRoute();
    }

    /// <summary>
    /// Does nothing when the mode is unchanged, which also ends the mutual calls with ShowTaxiPlan.
    /// </summary>
    private void SetAirportMode(bool on)
    {
        if (airportMode == on) return;
        airportMode = on;
        map.AirportMode = on;
        ApplyAirportControls();
        ShowTaxiPlan();
    }

    /// <summary>
    /// In the airport view, shows the orientation and mode switches and hides the map layer strip
    /// and procedures; auto, clear and editing appear only in manual mode.
    /// </summary>
    private void ApplyAirportControls()
    {
        var manual = !settings.AirportTaxiFollowAtc;
        orientSwitch.Visible = modeSwitch.Visible = airportMode;
        autoButton.Visible = clearButton.Visible = airportMode && manual;
        layer.Visible = procedureButton.Visible = !airportMode;
        // The procedure panel is closed because its button is hidden in the airport view.
        if (airportMode && procedurePanel.Visible) procedurePanel.Visible = false;
        map.AirportEditable = airportMode && manual;
        InvalidateMeasure();
    }

    /// <summary>Great-circle distance in meters, for comparing a sim position with an
    /// ATC object's own.</summary>
    private static double Meters(double lat1, double lon1, double lat2, double lon2)
    {
        // Haversine formula with a 6,371,008.8 m Earth radius; for example, 0.001° of latitude
        // gives about 111 m.
        static double R(double d) => d * Math.PI / 180;
        var dLat = R(lat2 - lat1);
        var dLon = R(lon2 - lon1);
        var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
              + Math.Cos(R(lat1)) * Math.Cos(R(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
        // Min(1, …) keeps Asin in its domain when rounding pushes the value just above 1.
        return 2 * 6_371_008.8 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
    }
}
