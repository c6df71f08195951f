/*
 * The constructor maps the page and socket routes. Each socket connection then runs a blocking
 * receive loop on the thread that called ServeSocket, and posts session changes, view scale
 * changes and input to the UI thread through UiThread.Post. A Windows Forms timer calls Tick while
 * clients are connected. Tick walks the open forms into per-root layer lists, builds each client's
 * layout JSON and sends only the layers that client lacks. The sessions list is guarded by a lock
 * because ClientCount and the socket loop reach it off the UI thread; the other fields are touched
 * only from UI-thread code. Attach must supply the main window before Tick produces anything.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows.Forms;
using Serilog;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Threading;
using quadaTro.Core.Web;

namespace quadaTro.Forms.Mirror;

/// <summary>
/// Web mirroring: the /mirror page shows the application's theme-drawn windows over a
/// WebSocket and feeds remote pointer, wheel, pan and text input back into them.
///
/// Every mirrored window is a stack of layers: its own surface first, then the popups it
/// owns in z order. A layer is rendered offscreen when its version or the view scale
/// changes and is pushed to the clients. One render per (layer, scale) per tick is shared
/// by every client that wants it. The scale is clamped and fitted into MaxPixels.
/// </summary>
public sealed class WebMirror
{
    /// <summary>
    /// Bounds for the requested view scale, applied when a view message arrives and again in
    /// FitScale.
    /// </summary>
    private const float MinScale = 0.5f;
    private const float MaxScale = 4f;
    /// <summary>
    /// Largest pixel width or height a root layer should be rendered at; FitScale lowers the scale
    /// toward it.
    /// </summary>
    private const int MaxPixels = 4096;

    /// <summary>
    /// Set by Attach. It is the default root for sessions without ?w and the fallback host for
    /// popups whose root is not collected.
    /// </summary>
    private Form? main;

    /// <summary>
    /// Win32 calls that ZOrder uses to list this process's top-level windows, plus IsWindowEnabled,
    /// which sets each layer's Enabled flag.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern bool EnumWindows(EnumWindowsProc proc, nint lParam);

    [DllImport("user32.dll")]
    private static extern uint GetWindowThreadProcessId(nint hwnd, out uint processId);

    [DllImport("user32.dll")]
    private static extern bool IsWindowEnabled(nint hwnd);

    // Main-thread state.
    private readonly List<MirrorSession> sessions = [];
    /// <summary>
    /// Gives each form an id that stays fixed for its lifetime; the weak table does not keep closed
    /// forms alive.
    /// </summary>
    private readonly ConditionalWeakTable<Form, object> layerIds = new();
    /// <summary>
    /// Edit ids come from the same nextId counter as layer ids; edits maps an id back weakly so
    /// edit, submit and blur messages can find their input.
    /// </summary>
    private readonly ConditionalWeakTable<SkInputBase, object> editIds = new();
    private readonly Dictionary<int, WeakReference<SkInputBase>> edits = [];
    /// <summary>
    /// Started by AddSession and stopped by RemoveSession when the last client leaves.
    /// </summary>
    private readonly Timer timer = new() { Interval = 30 };
    /// <summary>
    /// Layers found by the last Tick that got past its early returns, keyed by id; HandleInput only
    /// delivers pointer input to layers in this set.
    /// </summary>
    private Dictionary<int, Layer> current = [];
    /// <summary>
    /// Surfaces that have rendered offscreen, so their render targets can be released when no
    /// client remains.
    /// </summary>
    private List<SkSurface> rendered = [];
    /// <summary>
    /// Starts at 1, so a session Root of 0 can mean the main window.
    /// </summary>
    private int nextId = 1;

    /// <summary>Registers the mirror's HTTP routes and ticker.</summary>
    public WebMirror(IWebAccess web)
    {
        // ServePage checks the path itself and answers 404 for anything but /, /index.html or
        // /mirror.
        web.Map("/", ServePage);
        web.Map("/mirror/ws", ServeSocket);
        timer.Tick += (_, _) => Tick();
    }

    /// <summary>Number of connected mirror clients.</summary>
    public int ClientCount { get { lock (sessions) return sessions.Count; } }

    /// <summary>
    /// Raised from AddSession and RemoveSession, which run on the UI thread through UiThread.Post.
    /// </summary>
    public event EventHandler? ClientsChanged;
    /// <summary>
    /// Tick returns early while main is null or disposed, so nothing is mirrored before this call.
    /// </summary>
    public void Attach(Form mainWindow) => main = mainWindow;

    /// <summary>
    /// When unset or returning null, a request with ?window= gets the normal page instead of a
    /// redirect.
    /// </summary>
    internal static Func<HttpRequest, string?>? LegacyLink { get; set; }

    /// <summary>
    /// Read from disk on every page request.
    /// </summary>
    private static string PagePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web", "mirror", "index.html");

    private void ServePage(HttpConnection c)
    {
        var path = c.Request.Path;
        if (path != "/" && !path.Equals("/index.html", StringComparison.OrdinalIgnoreCase)
                        && !path.Equals("/mirror", StringComparison.OrdinalIgnoreCase))
        { c.Respond(HttpResponse.NotFound()); return; }
        // Legacy deep links (/?window=<title>) are redirected to the address LegacyLink resolves.
        var target = path == "/" && c.Request.Query.ContainsKey("window") ? LegacyLink?.Invoke(c.Request) : null;
        if (target != null)
        {
            // The target is HTML-encoded inside the meta refresh and JSON-serialized inside the
            // script, so each context gets its own escaping.
            c.Respond(HttpResponse.Text("<!doctype html><meta charset=\"utf-8\"><meta http-equiv=\"refresh\" content=\"0;url=" + WebUtility.HtmlEncode(target)
                + "\"><script>location.replace(" + JsonSerializer.Serialize(target) + ")</script>", "text/html; charset=utf-8", 200));
            return;
        }
        byte[] page;
        // A missing or unreadable file gives a plain-text 500 and a log entry; other exceptions
        // are not caught here.
        try { page = File.ReadAllBytes(PagePath); }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        { log.Error(ex, "Mirror page missing: {Path}", PagePath); c.Respond(HttpResponse.Text("quadaTro web page is missing", "text/plain; charset=utf-8", 500)); return; }
        c.Respond(new HttpResponse(200, "text/html; charset=utf-8", page));
    }

    private void ServeSocket(HttpConnection c)
    {
        var socket = c.AcceptWebSocket();
        // Without a socket the method ends and no session is created.
        if (socket == null) return;
        var session = new MirrorSession(socket);
        // ?w=<layer id> opens the mirror on that window instead of the main one.
        if (c.Request.Query.TryGetValue("w", out var window) && int.TryParse(window, out var root))
            session.Root = root;
        log.Information("Mirror client connected: {Remote}", socket.Remote);
        // Session state changes only on the UI thread; this loop stays on the calling thread,
        // blocking in Receive.
        UiThread.Post(() => AddSession(session));
        try
        {
            while (true)
            {
                // A null message ends the loop. The finally block then closes the socket and
                // removes the session, including when Receive or OnMessage throws. Binary messages
                // are ignored.
                var message = socket.Receive();
                if (message == null) return;
                if (!message.Value.Binary) OnMessage(session, message.Value.Text);
            }
        }
        finally
        {
            socket.Close();
            log.Information("Mirror client disconnected: {Remote}", socket.Remote);
            UiThread.Post(() => RemoveSession(session));
        }
    }

    private void AddSession(MirrorSession session)
    {
        lock (sessions) sessions.Add(session);
        // Starting a timer that is already running has no effect, so every new client can call
        // Start.
        timer.Start();
        ClientsChanged?.Invoke(this, EventArgs.Empty);
    }

    private void RemoveSession(MirrorSession session)
    {
        int left;
        // The count is read under the same lock as the removal, so the last-client check sees the
        // list as it was right after this removal.
        lock (sessions) { sessions.Remove(session); left = sessions.Count; }
        ClientsChanged?.Invoke(this, EventArgs.Empty);
        // Release any press a remote pointer may have left held down.
        foreach (var layer in current.Values)
            layer.Surface.RemotePointer(SkRemotePointer.Cancel, PointF.Empty, MouseButtons.Left);
        if (left > 0) return;
        // Last client gone: stop ticking and free the offscreen render targets.
        timer.Stop();
        // Surfaces already disposed are skipped. Clearing the list leaves the next first client
        // with no surfaces tracked.
        foreach (var s in rendered) if (!s.IsDisposed) s.ReleaseOffscreen();
        rendered.Clear();
    }

    /// <summary>
    /// Runs on the socket's thread. An ack is handled directly; view changes and input are posted
    /// to the UI thread. Invalid JSON and non-object roots are dropped.
    /// </summary>
    private void OnMessage(MirrorSession session, string text)
    {
        JsonObject? m;
        try { m = JsonNode.Parse(text) as JsonObject; }
        catch (JsonException) { return; }
        if (m == null) return;
        var type = Str(m, "t");
        switch (type)
        {
            case "ack":
                // A missing or non-numeric f becomes 0 before the cast.
                session.Ack((uint)Num(m, "f"));
                return;
            case "view":
                // Example: s=10 becomes 4, while s=0.1 or a missing s becomes 0.5.
                var scale = Math.Max(MinScale, Math.Min(MaxScale, (float)Num(m, "s")));
                UiThread.Post(() => session.Scale = scale);
                return;
            default:
                // The type may be null or unknown here; HandleInput ignores both.
                UiThread.Post(() => HandleInput(type, m));
                return;
        }
    }

    /// <summary>
    /// A missing key gives null, and a conversion that throws one of the caught exceptions also
    /// gives null.
    /// </summary>
    private static string? Str(JsonObject m, string key)
    {
        try { return (string?)m[key]; }
        catch (Exception ex) when (ex is InvalidOperationException or FormatException) { return null; }
    }

    /// <summary>
    /// Every numeric message field therefore defaults to 0 when it is missing or fails to convert.
    /// </summary>
    private static double Num(JsonObject m, string key)
    {
        try { return m[key] is { } node ? (double)node : 0d; }
        catch (Exception ex) when (ex is InvalidOperationException or FormatException) { return 0d; }
    }

    private void HandleInput(string? type, JsonObject m)
    {
        // Pointer, wheel and pan messages name a layer in l; edit, submit and blur name an input
        // by the id it was given in the layout's edits list.
        if (type is "p" or "w" or "pan")
        {
            // Input is dropped for layers absent from the last collected set, for disposed
            // surfaces, and for windows that are disabled.
            if (!current.TryGetValue((int)Num(m, "l"), out var layer) || layer.Surface.IsDisposed || !layer.Enabled)
            {
                log.Debug("Mirror input dropped: layer {Layer} unavailable", Num(m, "l"));
                return;
            }
            var point = new PointF((float)Num(m, "x"), (float)Num(m, "y"));
            if (type == "w")
                layer.Surface.RemoteWheel(point, (int)Num(m, "d"));
            else if (type == "pan")
                layer.Surface.RemotePan(point, (float)Num(m, "dy"));
            else
            {
                var kind = Str(m, "k");
                // Only b=2 means the right button; any other value, including a missing b, is the
                // left button.
                var button = Num(m, "b") == 2d ? MouseButtons.Right : MouseButtons.Left;
                // A press outside an open menu closes it, as a physical click would.
                if (kind == "d" && !layer.Menu) SkMenu.CloseOpen();
                // A missing or unknown k is treated as a move.
                var action = kind switch
                {
                    "d" => SkRemotePointer.Down,
                    "u" => SkRemotePointer.Up,
                    "c" => SkRemotePointer.Cancel,
                    _ => SkRemotePointer.Move,
                };
                layer.Surface.RemotePointer(action, point, button);
            }
        }
        else if (type is "edit" or "submit" or "blur")
        {
            // An unknown id, or an id whose input has been collected, is ignored.
            if (!edits.TryGetValue((int)Num(m, "id"), out var weak) || !weak.TryGetTarget(out var input)) return;
            if (type == "edit") input.RemoteSetText(Str(m, "v"));
            else if (type == "submit") input.RemoteSubmit();
            else input.RemoteBlur();
        }
        else return;
        // Re-render at once so the client sees the effect of its input.
        Tick();
    }

    /// <summary>
    /// Called by the timer and after each handled input. Each client not marked busy gets its
    /// layout, sent only when its text changed, and the frames of layers whose RenderVersion or
    /// fitted scale differ from what it was last sent.
    /// </summary>
    private void Tick()
    {
        List<MirrorSession> clients;
        // Copied under the lock so the lock is not held while rendering and sending.
        lock (sessions) clients = sessions.ToList();
        if (clients.Count == 0 || main == null || main.IsDisposed) return;
        var roots = CollectLayers();
        if (roots.Count == 0) return;
        // current is replaced only past the early returns, so after one of them HandleInput keeps
        // using the previous set.
        current = roots.Values.SelectMany(g => g).ToDictionary(l => l.Id);
        // Ids of every layer under every root. They are sent to each client and used to forget
        // versions of layers that are gone.
        var live = new HashSet<int>(current.Keys);
        var mainId = IdOf(main);
        // The other root windows, listed on the main view.
        var windows = roots.Where(g => g.Key != mainId).Select(g => g.Value[0]).ToList();
        // One render per (layer, scale) this tick, shared by every client.
        var frames = new Dictionary<(int, float), SkOffscreenFrame?>();
        foreach (var session in clients)
        {
            // A busy session is skipped with its state untouched, so it catches up on a later
            // tick.
            if (session.Busy) continue;
            var root = session.Root == 0 ? mainId : session.Root;
            // A ?w id that no longer names a root gets an empty list, which LayoutJson reports as
            // gone.
            if (!roots.TryGetValue(root, out var layers)) layers = [];
            var layout = LayoutJson(layers, session.Scale, root == mainId ? windows : null);
            // The layout is compared as text, so a change in any position, size, theme colour,
            // edit value or window entry resends it.
            var layoutChanged = layout != session.LastLayout;
            var sent = new List<MirrorLayerFrame>();
            if (session.Scale > 0f && layers.Count > 0)
            {
                var scale = FitScale(session.Scale, layers);
                // When the fitted scale changes, every layer is resent, because the versions the
                // client holds were rendered at the old scale.
                var rescaled = scale != session.SentScale;
                foreach (var layer in layers)
                {
                    var version = layer.Surface.RenderVersion;
                    if (!rescaled && session.SentVersions.TryGetValue(layer.Id, out var sentVersion) && sentVersion == version) continue;
                    // Example: two clients at the same fitted scale share one render of a changed
                    // layer; a client at another scale causes a second render.
                    if (!frames.TryGetValue((layer.Id, scale), out var frame))
                    {
                        frame = layer.Surface.RenderOffscreen(scale);
                        frames[(layer.Id, scale)] = frame;
                        if (!rendered.Contains(layer.Surface)) rendered.Add(layer.Surface);
                    }
                    // A null frame leaves SentVersions unchanged, so the layer is tried again on
                    // the next tick.
                    if (frame != null)
                    {
                        session.SentVersions[layer.Id] = version;
                        sent.Add(new MirrorLayerFrame { LayerId = layer.Id, Frame = frame });
                    }
                }
                session.SentScale = scale;
                // Versions of layers no longer collected are forgotten so the dictionary does not
                // grow.
                foreach (var gone in session.SentVersions.Keys.Where(k => !live.Contains(k)).ToList())
                    session.SentVersions.Remove(gone);
            }
            // With nothing new to send, Refine runs only if the session asks for it.
            if (sent.Count == 0 && !layoutChanged)
            {
                if (session.WantsRefine) session.Refine();
            }
            else
            {
                session.LastLayout = layout;
                // The layout is passed as null when unchanged; live tells the client which layer
                // ids still exist.
                session.Send(layoutChanged ? layout : null, sent, live);
            }
        }
        // Drops disposed surfaces so the list does not grow as windows close.
        rendered.RemoveAll(s => s.IsDisposed);
    }

    /// <summary>
    /// Only the root layer's size bounds the result. Example: a root of 1000x800 with wanted 5
    /// gives fit min(4.096, 5.12), capped at 4. The MinScale floor is applied last and overrides
    /// the pixel limit. Math.Max(1f, ...) keeps a zero size from dividing by zero.
    /// </summary>
    private static float FitScale(float wanted, List<Layer> layers)
    {
        var rect = layers[0].Rect;
        var fit = Math.Min(MaxPixels / Math.Max(1f, rect.Width), MaxPixels / Math.Max(1f, rect.Height));
        return (float)Math.Round(Math.Max(MinScale, Math.Min(Math.Min(MaxScale, fit), wanted)), 2);
    }

    private Dictionary<int, List<Layer>> CollectLayers()
    {
        var roots = new Dictionary<int, List<Layer>>();
        // Tick has already checked that main is set and not disposed.
        var mainSurface = SurfaceOf(main!);
        if (mainSurface == null) return roots;
        roots[IdOf(main!)] = [RootLayer(main!, mainSurface)];
        var zOrder = ZOrder();
        var popups = new List<(Form Form, SkSurface Surface, int Z)>();
        foreach (Form form in Application.OpenForms)
        {
            // The main window, disposed or hidden forms, and forms without a handle are skipped.
            if (form == main || form.IsDisposed || !form.Visible || !form.IsHandleCreated) continue;
            var surface = SurfaceOf(form);
            // Forms with no surface, or whose surface is not marked Mirrored, are left out.
            if (surface == null || !surface.Mirrored) continue;
            // A ToolWindow becomes a root of its own. Any other form becomes a popup unless
            // minimized; one missing from the z-order map gets int.MaxValue and sorts as
            // bottom-most.
            if (IsRoot(form))
                roots[IdOf(form)] = [RootLayer(form, surface)];
            else if (form.WindowState != FormWindowState.Minimized)
                popups.Add((form, surface, zOrder.TryGetValue(form.Handle, out var z) ? z : int.MaxValue));
        }
        // Bottom-most first, so later layers draw over earlier ones.
        foreach (var (form, surface, _) in popups.OrderByDescending(p => p.Z))
        {
            // A popup whose root was not collected is attached to the main window's list.
            if (!roots.TryGetValue(IdOf(RootOf(form)), out var layers)) layers = roots[IdOf(main!)];
            var host = layers[0].Surface;
            var origin = host.ScreenOrigin;
            var hostScale = host.Scale;
            var size = layers[0].Rect.Size;
            var bounds = new RectangleF(PointF.Empty, size);
            var at = surface.ScreenOrigin;
            var design = surface.DesignSize;
            // Converts from screen pixels to host design units: a popup at screen x 600, with the
            // host at 400 and host scale 2, gets x 100. The size is the popup's unscaled design
            // size.
            var rect = new RectangleF((at.X - origin.X) / hostScale, (at.Y - origin.Y) / hostScale, design.Width, design.Height);
            // Off the host entirely: center it; otherwise keep it inside when it fits.
            if (!rect.IntersectsWith(bounds))
                rect.Location = new PointF((size.Width - design.Width) / 2f, (size.Height - design.Height) / 2f);
            else if (design.Width <= size.Width && design.Height <= size.Height)
                rect.Location = new PointF(Math.Max(0f, Math.Min(size.Width - design.Width, rect.X)),
                                           Math.Max(0f, Math.Min(size.Height - design.Height, rect.Y)));
            // Forms whose type is nested in SkMenu are flagged as menus, so a press on them does
            // not close the open menu.
            layers.Add(new Layer
            {
                Id = IdOf(form), Form = form, Surface = surface, Rect = rect,
                Enabled = IsWindowEnabled(form.Handle),
                Menu = form.GetType().DeclaringType == typeof(SkMenu),
            });
        }
        return roots;
    }

    /// <summary>
    /// A root layer sits at 0,0 with its design size and is never flagged as a menu.
    /// </summary>
    private Layer RootLayer(Form form, SkSurface surface) => new()
    {
        Id = IdOf(form), Form = form, Surface = surface,
        Rect = new RectangleF(PointF.Empty, surface.DesignSize),
        Enabled = IsWindowEnabled(form.Handle),
    };

    private static bool IsRoot(Form form) => form is ToolWindow;

    /// <summary>
    /// Walks the owner chain to the first owner that is main or a ToolWindow; unowned forms, and
    /// chains without such an owner, belong to main.
    /// </summary>
    private Form RootOf(Form form)
    {
        for (var owner = form.Owner; owner != null; owner = owner.Owner)
            if (owner == main || IsRoot(owner)) return owner;
        return main!;
    }

    private static string TitleOf(Form form)
    {
        if (form is not ToolWindow tool) return form.Text;
        // A translated TitleKey wins, then DisplayTitle, then Text.
        return tool.TitleKey != null ? Tr.T(tool.TitleKey) : tool.DisplayTitle ?? tool.Text;
    }

    /// <summary>
    /// Only direct child controls are searched, and the first SkSurface wins.
    /// </summary>
    private static SkSurface? SurfaceOf(Form form)
    {
        if (form is SkWindow window) return window.Surface;
        foreach (Control control in form.Controls)
            if (control is SkSurface surface) return surface;
        return null;
    }

    /// <summary>
    /// Assigns the next id the first time a form is seen and returns that same id on every later
    /// call.
    /// </summary>
    private int IdOf(Form form)
    {
        if (!layerIds.TryGetValue(form, out var id))
        {
            id = nextId++;
            layerIds.Add(form, id);
        }
        return (int)id;
    }

    /// <summary>
    /// Shares nextId with IdOf, so an edit id never equals a layer id.
    /// </summary>
    private int EditId(SkInputBase input)
    {
        if (!editIds.TryGetValue(input, out var id))
        {
            var newId = nextId++;
            id = newId;
            editIds.Add(input, id);
            edits[newId] = new WeakReference<SkInputBase>(input);
        }
        return (int)id;
    }

    private string LayoutJson(List<Layer> layers, float wanted, List<Layer>? windows)
    {
        // The scale is 0 when there are no layers or no positive requested scale, and pw and ph
        // are then 0. Otherwise pw is the ceiling of width times scale, at least 1: a width of
        // 300.4 at 1.5 gives 451.
        var scale = layers.Count == 0 || wanted <= 0f ? 0f : FitScale(wanted, layers);
        var layerArray = new JsonArray();
        var editArray = new JsonArray();
        foreach (var layer in layers)
        {
            layerArray.Add(new JsonObject
            {
                ["id"] = layer.Id,
                ["x"] = Math.Round(layer.Rect.X, 2),
                ["y"] = Math.Round(layer.Rect.Y, 2),
                ["w"] = Math.Round(layer.Rect.Width, 2),
                ["h"] = Math.Round(layer.Rect.Height, 2),
                ["pw"] = scale > 0f ? Math.Max(1, (int)Math.Ceiling(layer.Rect.Width * scale)) : 0,
                ["ph"] = scale > 0f ? Math.Max(1, (int)Math.Ceiling(layer.Rect.Height * scale)) : 0,
                ["en"] = layer.Enabled,
                ["menu"] = layer.Menu,
            });
            // Each input gets its id here, tagged with its layer, and later edit, submit and blur
            // messages refer to it by that id.
            foreach (var edit in layer.Surface.RemoteEdits())
            {
                editArray.Add(new JsonObject
                {
                    ["id"] = EditId(edit.Input),
                    ["l"] = layer.Id,
                    ["x"] = Math.Round(edit.Rect.X, 2),
                    ["y"] = Math.Round(edit.Rect.Y, 2),
                    ["w"] = Math.Round(edit.Rect.Width, 2),
                    ["h"] = Math.Round(edit.Rect.Height, 2),
                    ["k"] = edit.Input.RemoteKind,
                    ["v"] = edit.Input.RemoteText,
                    ["fs"] = edit.Input.FontPx,
                    ["mono"] = edit.Input.Mono,
                    ["right"] = edit.Input.RemoteKind == "number",
                });
            }
        }
        // Entries whose input has been collected are removed, so edits keeps only live inputs.
        foreach (var dead in edits.Where(p => !p.Value.TryGetTarget(out _)).Select(p => p.Key).ToList())
            edits.Remove(dead);
        var theme = SkTheme.Current;
        var layout = new JsonObject
        {
            ["t"] = "layout",
            ["s"] = scale,
            ["layers"] = layerArray,
            ["edits"] = editArray,
            ["theme"] = new JsonObject
            {
                ["back"] = Hex(theme.AppBack),
                ["screen"] = Hex(theme.Screen),
                ["text"] = Hex(theme.Text),
                ["accent"] = Hex(theme.Accent),
            },
        };
        // A root that no longer exists is reported with gone instead of a title.
        if (layers.Count == 0) layout["gone"] = true;
        else layout["title"] = TitleOf(layers[0].Form);
        if (windows != null)
        {
            var windowArray = new JsonArray();
            foreach (var window in windows)
            {
                windowArray.Add(new JsonObject
                {
                    ["id"] = window.Id,
                    ["title"] = TitleOf(window.Form),
                    ["w"] = Math.Round(window.Rect.Width),
                    ["h"] = Math.Round(window.Rect.Height),
                });
            }
            layout["windows"] = windowArray;
        }
        return layout.ToJsonString();
    }

    /// <summary>
    /// Alpha is dropped: R=255, G=128, B=0 gives #ff8000.
    /// </summary>
    private static string Hex(Color c) => "#" + c.R.ToString("x2") + c.G.ToString("x2") + c.B.ToString("x2");

    // This process's top-level windows, numbered from the top of the z order.
    private static Dictionary<nint, int> ZOrder()
    {
        // EnumWindows lists top-level windows from the top down, so order.Count at insertion is
        // the position and the first matching window gets 0.
        var pid = (uint)Process.GetCurrentProcess().Id;
        var order = new Dictionary<nint, int>();
        EnumWindows((hwnd, _) =>
        {
            GetWindowThreadProcessId(hwnd, out var owner);
            // Windows of other processes do not use up a number.
            if (owner == pid) order[hwnd] = order.Count;
            return true;
        }, IntPtr.Zero);
        return order;
    }

    private static readonly ILogger log = Log.ForContext<WebMirror>();

    /// <summary>
    /// Snapshot of one mirrored window for one tick. Rect is in the root host's design units;
    /// Enabled filters input, and Menu decides whether a press closes open menus.
    /// </summary>
    private sealed class Layer
    {
        public int Id;
        public Form Form = null!;
        public SkSurface Surface = null!;
        public RectangleF Rect;
        public bool Enabled;
        public bool Menu;
    }

    private delegate bool EnumWindowsProc(nint hwnd, nint lParam);
}
