using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using quadaTro.Controls;
using quadaTro.Core.Airport;
using quadaTro.Core.Settings;
using quadaTro.Core.Threading;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Serilog;

namespace quadaTro.Forms;

/// <summary>
/// A live map page hosted in WebView2, with a graceful fallback. A missing runtime,
/// missing page resources or an initialization error swap the view for an explanatory
/// <see cref="SkAlert"/> with a download button and a retry button.
/// State that may be set before the page has loaded is kept and pushed when the page
/// sends its ready handshake, and is sent live afterwards. All messages are JSON.
/// </summary>
public sealed class MapView : Flex
{
    private static readonly ILogger log = Log.ForContext<MapView>();
    private const string HostName = "map.quadatro.example";
    private const string RuntimeDownloadUrl = "https://developer.microsoft.com/microsoft-edge/webview2/";

    /// <summary>A labelled coordinate drawn on the map.</summary>
    public sealed class Pin(double latitude, double longitude, string label, int count = 0)
    {
        public double Latitude { get; } = latitude;
        public double Longitude { get; } = longitude;
        /// <summary>
        /// Null labels become empty, so the JSON always has a string label.
        /// </summary>
        public string Label { get; } = label ?? "";
        /// <summary>Count shown with the marker.</summary>
        public int Count { get; } = count;
    }

    private readonly WebView2Host web;
    private readonly SkAlert fallback;
    private readonly Flex fallbackBox;
    private readonly Dictionary<string, string> states = new();
    private readonly List<string> order = [];
    private MapLayer layer;
    private bool ready;
    private bool initializing;
    private IAircraftShapes? shapes;
    private string? airportGeometry;
    /// <summary>
    /// This holds model types already logged, so repeated requests for the same model do not flood
    /// the log.
    /// </summary>
    private readonly HashSet<string> shapeServeLogged = new(StringComparer.OrdinalIgnoreCase);

    public MapView()
    {
        // Hidden until Initialize has the browser ready: a shown control paints through WebView2,
        // which cannot run where its runtime is missing.
        web = new WebView2Host { Visible = false };
        fallback = new SkAlert
        {
            Kind = Kind.Warning,
            Icon = "MapOutline",
            Title = "map.unavailable",
        };
        SkKey download = Ui.Button("map.downloadRuntime", "DownloadOutline");
        download.Click += (s, e) => Open(RuntimeDownloadUrl);
        SkKey retry = Ui.Button("retry", "RefreshOutline");
        retry.Click += (s, e) => Initialize();
        WrapPanel actions = new() { Uniform = true, Stretch = false, Gap = 6, LineGap = 6 };
        actions.Add(download, retry);
        fallbackBox = new Flex { Gap = 6, Visible = false };
        fallbackBox.Add(fallback, FlexSize.Content)
                   .Add(actions, FlexSize.Content)
                   .Add(new Flex(), FlexSize.Fill(1));
        Add(web, FlexSize.Fill(1));
        Add(fallbackBox, FlexSize.Fill(1));
        // Initialization starts once the control is placed on a surface, posted so it runs after
        // the placement has finished.
        web.Browser.ParentChanged += (s, e) => UiThread.Post(Initialize);
        ThemeManager.Changed += OnThemeChanged;
        SetState("theme", new JsonObject { ["dark"] = ThemeManager.IsDark });
        SetState("layer", JsonValue.Create("street"));
    }

    /// <summary>The web root ("web/map" next to the executable).</summary>
    public static string Folder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                                                "web", "map");

    /// <summary>The aircraft-model library; its index is sent to the page.
    /// Null when no models are available.</summary>
    public IAircraftShapes? Shapes
    {
        set
        {
            shapes = value;
            // A null library or a null index sends null to the page.
            SetRawState("acIndex", value?.IndexJson);
        }
    }

    /// <summary>The basemap style.</summary>
    public MapLayer Layer
    {
        get => layer;
        set
        {
            layer = value;
            // Every value other than Satellite falls back to the street basemap.
            SetState("layer", JsonValue.Create(value == MapLayer.Satellite ? "satellite" : "street"));
        }
    }

    /// <summary>Marks an airport and zooms to it.</summary>
    public void ShowAirport(double latitude, double longitude, string label, int zoom = 12)
        => SetState("airport", new JsonObject { ["lat"] = latitude, ["lon"] = longitude,
                                                ["label"] = label ?? "", ["zoom"] = zoom });

    public void ClearAirport() => SetState("airport", null);

    /// <summary>Marks a touchdown point and zooms to it.</summary>
    public void ShowTouchdown(double latitude, double longitude, int zoom = 16)
        => SetState("touchdown", new JsonObject { ["lat"] = latitude, ["lon"] = longitude,
                                                  ["zoom"] = zoom });

    public void ClearTouchdown() => SetState("touchdown", null);

    /// <summary>Compact presentation of the map page.</summary>
    public bool Compact { set => SetState("compact", JsonValue.Create(value)); }

    /// <summary>One route line for the route-plotting display.</summary>
    public sealed class RouteLine
    {
        public IReadOnlyList<(string Ident, double Latitude, double Longitude)> Points { get; set; } = [];
        /// <summary>Label the points with their identifiers.</summary>
        public bool Labels { get; set; }
        public string Color { get; set; } = "#22c55e";
        public double Opacity { get; set; } = 0.35;
        public double Weight { get; set; } = 5;
        /// <summary>Optional fixes drawn along the line.</summary>
        public IReadOnlyList<(string Ident, double Latitude, double Longitude)>? Fixes { get; set; }
    }

    /// <summary>One moving traffic target.</summary>
    public sealed class TrafficItem
    {
        public string Id { get; set; } = "";
        public string Kind { get; set; } = "";
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Heading { get; set; }
        public string Type { get; set; } = "";
        public string Label { get; set; } = "";
        public string Info { get; set; } = "";
        public string Name { get; set; } = "";
        public string Tier { get; set; } = "";
    }

    /// <summary>The JSON form of a pin (null for no pin).</summary>
    private static JsonObject? PinJson(Pin? p)
        => p == null ? null : new JsonObject { ["lat"] = p.Latitude, ["lon"] = p.Longitude,
                                               ["label"] = p.Label, ["count"] = p.Count };

    /// <summary>Draws the route between two airports (both null clears it).</summary>
    public void ShowRoute(Pin? departure, Pin? arrival) =>
        SetState("route", departure is null && arrival is null ? null
            : new JsonObject { ["dep"] = PinJson(departure), ["arr"] = PinJson(arrival) });

    public void ClearRoute() => SetState("route", null);

    /// <summary>Draws airport markers (an empty list clears them).</summary>
    public void ShowPins(IEnumerable<Pin> pins)
    {
        JsonArray array = [];
        foreach (Pin p in pins)
            array.Add(PinJson(p));
        // An empty list sends null so that the page removes the marker layer.
        SetState("pins", array.Count == 0 ? null : array);
    }

    public void ClearPins() => SetState("pins", null);

    /// <summary>
    /// Draws the route network: a line per route and every distinct airport of the
    /// listed routes as a dot, with the selected route's airports flagged. The route
    /// list and filters stay in the form—the page only draws. No routes clears the layer.
    /// </summary>
    public void ShowNetwork(IEnumerable<(Pin? Departure, Pin? Arrival, bool Selected)> routes)
    {
        JsonArray lines = [];
        // Airports are merged by label, ignoring case. The first pin seen for a label supplies the
        // coordinates, and later pins with the same label only update the flag.
        Dictionary<string, JsonObject> airports = new(StringComparer.OrdinalIgnoreCase);
        void Airport(Pin p, bool selected)
        {
            if (!airports.TryGetValue(p.Label, out JsonObject? json))
                airports[p.Label] = json = new JsonObject
                {
                    ["lat"] = p.Latitude, ["lon"] = p.Longitude,
                    ["label"] = p.Label, ["sel"] = false,
                };
            // The flag only ever goes from false to true. An airport shared by a selected and an
            // unselected route stays flagged whatever the route order.
            if (selected)
                json["sel"] = true;
        }
        foreach ((Pin? departure, Pin? arrival, bool selected) in routes)
        {
            // A route missing either end draws neither a line nor its known airport. If every
            // route is skipped, the layer is cleared.
            if (departure is null || arrival is null)
                continue;
            lines.Add(new JsonObject
            {
                ["a"] = new JsonArray(departure.Latitude, departure.Longitude),
                ["b"] = new JsonArray(arrival.Latitude, arrival.Longitude),
                ["sel"] = selected,
            });
            Airport(departure, selected);
            Airport(arrival, selected);
        }
        JsonArray airportArray = [];
        foreach (JsonObject json in airports.Values)
            airportArray.Add(json);
        // The airport list is only sent together with at least one line.
        SetState("network", lines.Count == 0 ? null
            : new JsonObject { ["lines"] = lines, ["airports"] = airportArray });
    }

    public void ClearNetwork() => SetState("network", null);

    /// <summary>Sets the center and zoom programmatically.</summary>
    public void SetView(double latitude, double longitude, int zoom)
        => SetState("view", new JsonObject { ["lat"] = latitude, ["lon"] = longitude, ["zoom"] = zoom });

    /// <summary>The user changed the zoom level.</summary>
    public event Action<int>? ZoomChanged;
    /// <summary>The map view moved (pan/zoom): center and rounded zoom level.</summary>
    public event Action<double, double, int>? ViewChanged;

    /// <summary>Shows the aircraft marker; <paramref name="type"/> picks the model
    /// (empty = generic).</summary>
    public void ShowAircraft(double latitude, double longitude, double heading, string type = "")
        => SetState("aircraft", new JsonObject { ["lat"] = latitude, ["lon"] = longitude,
                                                 ["hdg"] = Math.Round(heading, 1),
                                                 ["type"] = type ?? "" });

    public void ClearAircraft() => SetState("aircraft", null);

    /// <summary>Keep the aircraft centered while its marker moves.</summary>
    public bool Follow { set => SetState("follow", JsonValue.Create(value)); }

    /// <summary>Plots the flight track; null or a single point clears it.</summary>
    public void ShowTrack(IReadOnlyList<double[]>? points)
    {
        // Each point needs at least two elements, latitude then longitude. Six decimals is roughly
        // 0.1 m of latitude.
        if (points == null || points.Count < 2) { SetState("track", null); return; }
        JsonArray array = [];
        foreach (double[] p in points)
            array.Add(new JsonArray(Math.Round(p[0], 6), Math.Round(p[1], 6)));
        SetState("track", array);
    }

    /// <summary>Route-plotting view with several colored route lines.</summary>
    public void ShowRouteLines(IEnumerable<RouteLine>? lines)
    {
        JsonArray array = [];
        foreach (RouteLine line in lines ?? [])
        {
            JsonArray points = [];
            foreach ((string ident, double latitude, double longitude) in line.Points)
                points.Add(new JsonObject { ["ident"] = ident ?? "", ["lat"] = latitude,
                                            ["lon"] = longitude });
            JsonObject entry = new JsonObject { ["points"] = points, ["color"] = line.Color,
                                                ["opacity"] = line.Opacity, ["weight"] = line.Weight,
                                                ["labels"] = line.Labels };
            if (line.Fixes != null)
            {
                JsonArray fixes = [];
                foreach ((string ident, double latitude, double longitude) in line.Fixes)
                    fixes.Add(new JsonObject { ["ident"] = ident ?? "", ["lat"] = latitude,
                                               ["lon"] = longitude });
                entry["fixes"] = fixes;
            }
            array.Add(entry);
        }
        SetState("routeLines", array.Count == 0 ? null : array);
    }

    /// <summary>Moving traffic layer.</summary>
    public void ShowTraffic(IEnumerable<TrafficItem>? items)
    {
        JsonArray array = [];
        foreach (TrafficItem t in items ?? [])
            array.Add(new JsonObject { ["id"] = t.Id, ["kind"] = t.Kind ?? "",
                                       ["lat"] = t.Latitude, ["lon"] = t.Longitude,
                                       ["hdg"] = Math.Round(t.Heading), ["type"] = t.Type ?? "",
                                       ["label"] = t.Label ?? "", ["info"] = t.Info ?? "",
                                       ["name"] = t.Name ?? "", ["tier"] = t.Tier ?? "" });
        // No items sends an empty array rather than null, so the traffic layer empties instead of
        // being removed.
        SetState("traffic", array);
    }

    /// <summary>Draws the assigned taxi route; null or fewer than two points clears it.</summary>
    public void ShowTaxiRoute(IReadOnlyList<(double Lat, double Lon)>? points)
    {
        if (points == null || points.Count < 2) { SetState("taxiRoute", null); return; }
        JsonArray array = [];
        foreach ((double lat, double lon) in points)
            array.Add(new JsonArray(Math.Round(lat, 7), Math.Round(lon, 7)));
        SetState("taxiRoute", array);
    }

    /// <summary>Draws the airport map (pre-encoded geometry JSON); null or empty
    /// removes it.</summary>
    public void ShowAirportMap(string? geometryJson)
    {
        // This compares references, not contents. Passing the same string instance again skips
        // re-sending the large geometry. An equal but separate string is sent again.
        if (ReferenceEquals(geometryJson, airportGeometry))
            return;
        airportGeometry = geometryJson;
        SetRawState("amdb", geometryJson);
    }

    /// <summary>Ground view (on) vs flight view (off) of the map.</summary>
    public bool AirportMode { set => SetState("amdbMode", JsonValue.Create(value)); }

    /// <summary>Orient the airport map heading-up instead of north-up.</summary>
    public bool AirportHeadingUp { set => SetState("amdbOrient", JsonValue.Create(value ? "heading" : "north")); }

    /// <summary>Allow editing the airport map overlay; off = display only.</summary>
    public bool AirportEditable { set => SetState("amdbEdit", JsonValue.Create(value)); }

    /// <summary>Click on the airport map (latitude, longitude and the snap tolerance
    /// sent by the page, 30 when missing).</summary>
    public event Action<double, double, double>? AirportClicked;

    /// <summary>Show taxi planning: the candidate route (highlighted path) and the
    /// labelled waypoints; null clears the overlay.</summary>
    public void ShowTaxiPlan(IReadOnlyList<(double Lat, double Lon)>? route, IEnumerable<(double Lat, double Lon, string Label)>? waypoints)
    {
        JsonArray path = [];
        foreach ((double lat, double lon) in route ?? [])
            path.Add(new JsonArray(Math.Round(lat, 7), Math.Round(lon, 7)));
        JsonArray stops = [];
        foreach ((double lat, double lon, string label) in waypoints ?? [])
            stops.Add(new JsonObject { ["lat"] = Math.Round(lat, 7), ["lon"] = Math.Round(lon, 7), ["label"] = label ?? "" });
        // A route needs two points to be drawn. A single point with no waypoints clears the
        // overlay, while waypoints alone still show it.
        SetState("taxiPlan", path.Count >= 2 || stops.Count != 0
            ? new JsonObject { ["route"] = path, ["waypoints"] = stops }
            : null);
    }

    /// <summary>Weather overlay: radar and/or cloud layer; both off clears it.</summary>
    public void ShowWeather(bool radar, bool cloud)
        => SetState("weather", radar || cloud
            ? new JsonObject { ["radar"] = radar, ["cloud"] = cloud }
            : null);

    private void OnThemeChanged(object? sender, EventArgs e)
        => SetState("theme", new JsonObject { ["dark"] = ThemeManager.IsDark });

    /// <summary>
    /// Every state kind keeps only its latest message, and its place in the replay is fixed by the
    /// first time the kind was set. A cleared kind keeps its slot with null data, so the replay
    /// also clears it on a page that reloads.
    /// </summary>
    private void SetState(string type, JsonNode? data)
    {
        string json = new JsonObject { ["type"] = type, ["data"] = data }.ToJsonString(SettingsJson.Options);
        if (!states.ContainsKey(type))
            order.Add(type);
        states[type] = json;
        if (ready)
            Post(json);
    }

    /// <summary>SetState with pre-encoded data.</summary>
    private void SetRawState(string type, string? rawJson)
    {
        // The raw data is spliced in unparsed, so it must already be one valid JSON value. Null or
        // empty becomes JSON null, which clears the layer like SetState(type, null).
        string json = $"{{\"type\":{JsonSerializer.Serialize(type)},\"data\":{(string.IsNullOrEmpty(rawJson) ? "null" : rawJson)}}}";
        if (!states.ContainsKey(type))
            order.Add(type);
        states[type] = json;
        if (ready)
            Post(json);
    }

    /// <summary>
    /// Before the page is ready, messages are only stored. This method is reached only for live
    /// updates and for the replay.
    /// </summary>
    private void Post(string json)
    {
        // The native control can vanish between queueing and execution (window closed
        // during an async environment await): drop updates scheduled past its life.
        try { web.Browser.CoreWebView2?.PostWebMessageAsJson(json); }
        catch (Exception ex) when (ex is InvalidOperationException or ObjectDisposedException)
        { }
    }

    private void OnMessage(object? sender, CoreWebView2WebMessageReceivedEventArgs e)
    {
        string? type;
        try
        {
            // Unparseable messages, or a type that is not a string, are ignored rather than thrown
            // into WebView2's event dispatch.
            type = JsonNode.Parse(e.WebMessageAsJson)?["type"]?.GetValue<string>();
        }
        catch (Exception ex) when (ex is JsonException or InvalidOperationException)
        {
            return;
        }
        if (type == "ready")
        {
            // The page sends this handshake on every load, so the whole stored state is replayed
            // in first-set order. The constructor sets theme and layer first, so they arrive
            // before any overlay.
            ready = true;
            foreach (string key in order)
                Post(states[key]);
        }
        else if (type == "tileError")
            log.Warning("Map tiles failed to load: {Json}", e.WebMessageAsJson);
        else if (type == "acDiag")
            log.Information("Map aircraft model: {Json}", e.WebMessageAsJson);
        else if (type == "acImage")
            SendShape(e.WebMessageAsJson);
        else if (type == "view")
        {
            // The page moved the map (pan/zoom): report the center and the (rounded)
            // zoom level.
            try
            {
                JsonNode? data = JsonNode.Parse(e.WebMessageAsJson)?["data"];
                double? latitude = data?["lat"]?.GetValue<double>();
                double? longitude = data?["lon"]?.GetValue<double>();
                double? zoomValue = data?["zoom"]?.GetValue<double>();
                if (latitude.HasValue && longitude.HasValue && zoomValue.HasValue)
                    ViewChanged?.Invoke(latitude.Value, longitude.Value, (int)Math.Round(zoomValue.Value));
            }
            catch (Exception ex) when (ex is JsonException or InvalidOperationException or FormatException)
            { }
        }
        else if (type == "amdbClick")
        {
            try
            {
                JsonNode? data = JsonNode.Parse(e.WebMessageAsJson)?["data"];
                double? lat = data?["lat"]?.GetValue<double>();
                double? lon = data?["lon"]?.GetValue<double>();
                // If the page omits the tolerance, 30 is used.
                double tol = data?["tol"]?.GetValue<double>() ?? 30d;
                if (lat.HasValue && lon.HasValue)
                    AirportClicked?.Invoke(lat.Value, lon.Value, tol);
            }
            catch (Exception ex) when (ex is JsonException or InvalidOperationException or FormatException)
            { }
        }
        else if (type == "zoom")
        {
            try
            {
                // A message without a numeric value is ignored. Malformed data is swallowed like
                // the other page messages.
                double? zoom = JsonNode.Parse(e.WebMessageAsJson)?["data"]?["value"]?.GetValue<double>();
                if (zoom.HasValue)
                    ZoomChanged?.Invoke((int)Math.Round(zoom.Value));
            }
            catch (Exception ex) when (ex is JsonException or InvalidOperationException or FormatException)
            { }
        }
    }

    private async void Initialize()
    {
        WebView2 browser = web.Browser;
        // This guards against re-entry. The retry button can fire while an await below is pending,
        // and once CoreWebView2 exists, initialization has already succeeded.
        if (initializing || browser.IsDisposed || browser.CoreWebView2 != null)
            return;
        initializing = true;
        try
        {
            if (!File.Exists(Path.Combine(Folder, "index.html")))
                ShowFallback("map.resourcesMissing");
            else if (WebView2Host.RuntimeVersion == null)
                ShowFallback("map.runtimeMissing");
            else
            {
                CoreWebView2Environment environment = await WebView2Host.EnvironmentAsync();
                // The window can close during either await, so each continuation checks the
                // control before touching it.
                if (browser.IsDisposed)
                    return;
                await browser.EnsureCoreWebView2Async(environment);
                if (browser.IsDisposed)
                    return;
                CoreWebView2 core = browser.CoreWebView2;
                core.Settings.AreDefaultContextMenusEnabled = false;
                core.Settings.IsStatusBarEnabled = false;
                core.Settings.IsZoomControlEnabled = false;
                core.Settings.AreDevToolsEnabled = false;
                core.SetVirtualHostNameToFolderMapping(HostName, Folder,
                                                       CoreWebView2HostResourceAccessKind.Allow);
                // Only requests under /acdb/ are routed to ServeShape. All other virtual-host
                // files come from the folder mapping.
                core.AddWebResourceRequestedFilter($"https://{HostName}/acdb/*",
                                                   CoreWebView2WebResourceContext.All);
                core.WebResourceRequested += (s, e) => ServeShape(core, e);
                core.WebMessageReceived += OnMessage;
                // After a browser process failure, updates are stored but not posted until the
                // reloaded page sends "ready" again.
                core.ProcessFailed += (s, e) => ready = false;
                core.NewWindowRequested += (s, e) =>
                {
                    e.Handled = true;
                    Open(e.Uri);
                };
                core.NavigationStarting += (s, e) =>
                {
                    // Only pages on the virtual host load in the view. Any other navigation is
                    // cancelled and handed to the system browser.
                    if (!e.Uri.StartsWith($"https://{HostName}/", StringComparison.OrdinalIgnoreCase))
                    {
                        e.Cancel = true;
                        Open(e.Uri);
                    }
                };
                core.Navigate($"https://{HostName}/index.html");
                // On a successful retry, this hides the fallback notice again.
                fallbackBox.Visible = false;
                web.Visible = true;
            }
        }
        catch (Exception ex)
        {
            log.Error(ex, "Map (WebView2) initialization failed");
            ShowFallback("map.initFailed");
        }
        finally
        {
            initializing = false;
        }
    }

    /// <summary>Message path: the page asks for a model image; it is answered with
    /// an inline data URL (null when the model is unknown).</summary>
    private void SendShape(string json)
    {
        string? type;
        try { type = JsonNode.Parse(json)?["data"]?["type"]?.GetValue<string>(); }
        catch (Exception ex) when (ex is JsonException or InvalidOperationException) { return; }
        if (string.IsNullOrWhiteSpace(type))
            return;
        // With no library set, every type is answered with a null URL.
        byte[]? image = shapes?.Image(type);
        if (shapeServeLogged.Add(type))
            log.Information("Map aircraft model {Type}: {Result}", type,
                image == null ? "not in library" : $"{image.Length} bytes");
        JsonObject message = new JsonObject
        {
            ["type"] = "acImageData",
            ["data"] = new JsonObject
            {
                ["type"] = type,
                ["url"] = image == null
                    ? null
                    : "data:image/webp;base64," + Convert.ToBase64String(image),
            },
        };
        Post(message.ToJsonString());
    }

    /// <summary>Resource path: model images requested by URL are served from the
    /// library (404 when unknown).</summary>
    private void ServeShape(CoreWebView2 core, CoreWebView2WebResourceRequestedEventArgs e)
    {
        // The model type is taken from the file name. For example, ".../acdb/A320.webp" gives
        // "A320", which is unescaped before lookup.
        string file = new Uri(e.Request.Uri).AbsolutePath;
        string type = Path.GetFileNameWithoutExtension(file);
        // Any extension other than .webp is answered with 404 without a lookup.
        byte[]? image = file.EndsWith(".webp", StringComparison.OrdinalIgnoreCase)
            ? shapes?.Image(Uri.UnescapeDataString(type))
            : null;
        // This is logged once per type for the life of the view, ignoring case. The set is shared
        // with SendShape, so a type is logged by whichever path sees it first.
        if (shapeServeLogged.Add(type))
            log.Information("Map aircraft model {Type}: {Result}", type,
                image == null ? "not in library (404)" : $"{image.Length} bytes");
        e.Response = image == null
            ? core.Environment.CreateWebResourceResponse(null, 404, "Not Found", "")
            : core.Environment.CreateWebResourceResponse(new MemoryStream(image), 200, "OK",
                                                         "Content-Type: image/webp\r\nCache-Control: max-age=86400");
    }

    private void ShowFallback(string textKey)
    {
        // The text is a localization key, like the button labels.
        fallback.Text = textKey;
        web.Visible = false;
        fallbackBox.Visible = true;
        InvalidateMeasure();
    }

    private static void Open(string url)
    {
        // With a URL, Process.Start defers to the shell. On .NET Framework this opens the default
        // browser.
        try { Process.Start(url); }
        catch (Exception ex)
        {
            log.Warning(ex, "Open {Url} failed", url);
        }
    }
}
