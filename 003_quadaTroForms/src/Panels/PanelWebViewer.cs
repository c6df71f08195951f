/*
 * Serves the panel viewer over HTTP. It maps routes for the viewer and canvas pages, for image
 * assets found through the panel profiles, and for a WebSocket. Each socket gets a Session, which
 * subscribes to the wanted panels and gathers JSON texts and the latest JPEG per panel under one
 * lock; its own thread sends the texts first, then the frames. Once a second, a timer changes JPEG
 * quality based on how many frames were overwritten before sending, and resubscribes stalled
 * panels. A second timer pings the page. The page's pointer, wheel and text input go back to the
 * panel stream. The panels a socket watches come from one id, an id list, or a profile layout that
 * is resolved again on the UI thread whenever profiles change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using quadaTro.Core.I18n;
using quadaTro.Core.Panels;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Core.Web;
using quadaTro.Forms.Mirror;
using Microsoft.Extensions.Hosting;
using Serilog;

namespace quadaTro.Forms.Panels;

// Serves the panel viewer pages, their WebSocket and a JPEG stream of the open panel windows.
internal sealed class PanelWebViewer : IHostedService
{
    private static readonly ILogger log = Log.ForContext<PanelWebViewer>();

    private readonly IPanelStream stream;
    private readonly IPanelProfiles profiles;
    /// <summary>
    /// Read once at construction; the default fps, the touch click delay and the engine blocker
    /// check all use this object.
    /// </summary>
    private readonly UserSettings settings;

    public PanelWebViewer(IWebAccess web, IPanelStream stream, IPanelProfiles profiles, SettingsStore store)
    {
        this.stream = stream;
        this.profiles = profiles;
        settings = store.Current;
        web.Map("/panel/ws", ServeSocket);
        // Besides this viewer page, three routes serve the same canvas page. Which element it
        // shows travels in the socket query the page opens.
        web.Map(
            "/panel/",
            c => ServeFile(c, "index.html"));
        web.Map(
            "/fragment/",
            c => ServeFile(c, "canvas.html"));
        web.Map(
            "/template/",
            c => ServeFile(c, "canvas.html"));
        web.Map(
            "/canvas",
            c => ServeFile(c, "canvas.html"));
        web.Map("/assets/", ServeAsset);
        // A static callback that rewrites query-style links into the path routes mapped here; each
        // new instance replaces the previous one.
        WebMirror.LegacyLink = LegacyLink;
    }

    /// <summary>
    /// Returns a path or null. For example, window=panel-viewer&amp;panelId=a b gives
    /// "/panel/a%20b", and window=panel-canvas&amp;profileId=p&amp;elementId=e gives
    /// "/fragment/p/e", or "/template/p/e" when e is only a template of p.
    /// </summary>
    private string LegacyLink(HttpRequest r)
    {
        var window = Q(r, "window");
        if (window == "panel-viewer" && Q(r, "panelId").Length > 0)
        {
            return "/panel/" + Uri.EscapeDataString(Q(r, "panelId"));
        }
        if (window != "panel-canvas")
        {
            return null;
        }
        var profileId = Q(r, "profileId");
        var elementId = Q(r, "elementId");
        if (profileId.Length == 0 || elementId.Length == 0)
        {
            return null;
        }
        var isTemplate = false;
        // The profile lookup runs on the UI thread while this request thread waits at most three
        // seconds. If the wait runs out, the flag is read as it stands, so the link falls back to
        // /fragment/.
        UiThread.InvokeAsync(() =>
        {
            var profile = profiles.Find(profileId);
            // An id that exists both as a fragment and as a template counts as a fragment.
            isTemplate = profile != null &&
                profile.Fragments.All(f => f.Id != elementId) &&
                profile.Templates.Any(t => t.Id == elementId);
        }).Wait(3000);
        return (isTemplate ? "/template/" : "/fragment/") + Uri.EscapeDataString(profileId) + "/" +
            Uri.EscapeDataString(elementId);
    }

    /// <summary>
    /// Nothing runs in the background; all work happens inside the mapped handlers.
    /// </summary>
    public Task StartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    private static void ServeFile(HttpConnection c, string name)
    {
        // The page is read from web/panel under the app base directory on every request; nothing
        // is cached.
        var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web", "panel", name);
        byte[] bytes;
        try
        {
            bytes = File.ReadAllBytes(path);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            // Only I/O and access errors become a 500 text reply; any other exception leaves this
            // method.
            log.Error(e, "Panel web page missing: {Path}", path);
            c.Respond(HttpResponse.Text("quadaTro panel page is missing", "text/plain; charset=utf-8", 500));
            return;
        }
        c.Respond(new HttpResponse(200, "text/html; charset=utf-8", bytes));
    }

    private void ServeAsset(HttpConnection c)
    {
        // The rest of the path after the prefix is unescaped, and AssetPath decides whether it
        // names a file. A null result means 404.
        var name = Uri.UnescapeDataString(c.Request.Path.Substring("/assets/".Length));
        var path = profiles.AssetPath(name);
        if (path == null)
        {
            c.Respond(HttpResponse.NotFound());
            return;
        }
        var ext = Path.GetExtension(name).ToLowerInvariant();
        // The type depends only on the extension, in lower case: anything other than png, gif or
        // webp is labelled JPEG.
        var type = ext == ".png" ? "image/png" : ext == ".gif" ? "image/gif" : ext == ".webp" ? "image/webp" : "image/jpeg";
        try
        {
            // CacheSeconds 86400 lets the browser keep the image for one day.
            c.Respond(new HttpResponse(200, type, File.ReadAllBytes(path)) { CacheSeconds = 86400 });
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            c.Respond(HttpResponse.NotFound());
        }
    }

    /// <summary>
    /// Missing keys and null values both come back as "", so callers test Length instead of null.
    /// </summary>
    private static string Q(HttpRequest r, string key) => r.Query.TryGetValue(key, out var v) ? v ?? "" : "";

    private void ServeSocket(HttpConnection c)
    {
        var req = c.Request;
        int fps;
        // A parsed fps is clamped to 10..120, so fps=200 gives 120 and fps=5 gives 10. A missing
        // or unparseable value takes the setting, which is not clamped.
        if (Q(req, "fps") is var fpsRaw && int.TryParse(
            fpsRaw,
            NumberStyles.Integer,
            CultureInfo.InvariantCulture,
            out var fpsQuery))
        {
            fps = Math.Max(10, Math.Min(120, fpsQuery));
        }
        else
        {
            fps = settings.PanelTargetFps;
        }
        // The target is chosen in this order: id, then profile, then ids. The list is split on
        // commas before unescaping, so "a,b%2Cc" gives ["a", "b,c"].
        var singleId = Q(req, "id");
        var ids = Q(req, "ids").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToList();
        var profileId = Q(req, "profile");
        // A non-empty template parameter wins, and the fragment parameter is then ignored.
        var kind = Q(req, "template").Length > 0 ? PanelPlacementType.Template : PanelPlacementType.Fragment;
        var elementId = kind == PanelPlacementType.Template ? Q(req, "template") : Q(req, "fragment");
        var socket = c.AcceptWebSocket();
        // With no socket returned, the handler leaves before any subscription or event hook is
        // made.
        if (socket == null)
        {
            return;
        }
        var session = new Session(this, socket, fps);
        log.Information(
            "Panel web viewer connected: {Remote} ({Target})",
            socket.Remote,
            singleId.Length > 0 ? singleId : profileId.Length > 0 ? profileId + "/" + elementId : string.Join(",", ids));

        Func<IReadOnlyList<string>> wanted;
        if (singleId.Length > 0)
        {
            wanted = () => new[] { singleId };
        }
        else if (profileId.Length > 0)
        {
            // panelIds and lastLayout are shared by resolve and wanted, and both access them under
            // lock(session), a different lock from the session's own gate.
            IReadOnlyList<string> panelIds = Array.Empty<string>();
            string lastLayout = "";
            // Runs on the UI thread, waiting up to three seconds. It collects the distinct
            // non-empty "panel" values of the layout items, then sends the layout only when its
            // JSON text differs from the last one sent. A null layout sends a status text that
            // tells a missing profile apart from a missing element.
            Action resolve = () => UiThread.InvokeAsync(() =>
            {
                var profile = profiles.Find(profileId);
                var layout = PanelWebLinks.Layout(profile, kind, elementId);
                var json = layout?.ToJsonString();
                var found = layout?["items"] is JsonArray items
                    ? items.OfType<JsonObject>()
                        .Select(i => i["panel"]?.ToString() ?? "")
                        .Where(s => s.Length > 0)
                        .Distinct()
                        .ToList()
                    : new List<string>();
                lock (session)
                {
                    // The id list is stored even when the layout text is unchanged, so wanted
                    // always returns the latest resolution.
                    panelIds = found;
                    if (json == lastLayout)
                    {
                        return;
                    }
                    lastLayout = json;
                }
                var message = json == null
                    ? new JsonObject
                    {
                        ["t"] = "status",
                        ["text"] = Tr.T(profile == null ? "panel.settings.canvasMissingProfile" : "panel.settings.canvasMissingElement"),
                    }
                    : new JsonObject
                    {
                        ["t"] = "layout",
                        ["layout"] = JsonNode.Parse(json),
                    };
                session.PostText(message.ToJsonString());
            }).Wait(3000);
            // Stored so that a profile change resolves the layout again before the refresh uses
            // wanted.
            session.OnProfilesChanged = resolve;
            // The first layout or status is only queued here; it goes out once Start has launched
            // the send thread, ahead of the strings message that Start queues.
            resolve();
            wanted = () =>
            {
                lock (session)
                {
                    return panelIds;
                }
            };
        }
        else
        {
            wanted = () => ids;
        }

        // Stream events refresh on the thread that raised them. Profile changes are moved to the
        // thread pool, so the raising thread never waits on the UI thread inside resolve.
        EventHandler onStreamChanged = (_, _) => session.Refresh(wanted());
        EventHandler onProfilesChanged = (_, _) => ThreadPool.QueueUserWorkItem(_ =>
        {
            session.OnProfilesChanged?.Invoke();
            session.Refresh(wanted());
        });
        EventHandler<PanelFocusReport> onFocus = (_, report) => session.OnFocus(report);
        stream.StatusChanged += onStreamChanged;
        stream.PanelsChanged += onStreamChanged;
        stream.FocusReported += onFocus;
        profiles.Changed += onProfilesChanged;
        // Started only after every handler is attached, so no change between the first refresh and
        // the hooks is missed.
        session.Start();
        try
        {
            // Receive blocks until the page sends something and returns null once the socket ends.
            // Binary messages are ignored, and text messages without an id act on singleId.
            session.Refresh(wanted());
            while (true)
            {
                var message = socket.Receive();
                if (message == null)
                {
                    break;
                }
                if (!message.Value.Binary)
                {
                    session.OnMessage(message.Value.Text, singleId);
                }
            }
        }
        finally
        {
            // Handlers are detached before Stop, so no new refresh runs against a stopped session;
            // Refresh would return early anyway once stopped is set.
            stream.StatusChanged -= onStreamChanged;
            stream.PanelsChanged -= onStreamChanged;
            stream.FocusReported -= onFocus;
            profiles.Changed -= onProfilesChanged;
            session.Stop();
            socket.Close();
            log.Information("Panel web viewer disconnected: {Remote}", socket.Remote);
        }
    }

    private sealed class Session
    {
        /// <summary>
        /// Qualities is the ladder of JPEG levels; the default 75 sits at index 2, so two steps
        /// lead down and one leads up.
        /// </summary>
        private const int DefaultQuality = 75;
        private const int StepUpWindows = 10;
        private const int PingIntervalMs = 10000;
        /// <summary>
        /// With a 10 s interval, the third tick in a row without a new pong closes the socket,
        /// about 30 s after the last pong.
        /// </summary>
        private const int PingMissTolerance = 2;
        private static readonly int[] Qualities = { 40, 60, 75, 85 };
        private static readonly TimeSpan TransitionCooldown = TimeSpan.FromSeconds(1);
        private static readonly TimeSpan BurstPenaltyWindow = TimeSpan.FromSeconds(30);
        private static readonly TimeSpan FailedLevelWindow = TimeSpan.FromSeconds(60);
        private static readonly TimeSpan FailedLevelHoldBase = TimeSpan.FromSeconds(60);
        private static readonly TimeSpan FailedLevelHoldMax = TimeSpan.FromSeconds(900);
        /// <summary>
        /// A subscribed panel that delivers no frame for this long is resubscribed by Watchdog.
        /// </summary>
        private static readonly TimeSpan StallResubscribe = TimeSpan.FromSeconds(4);

        private readonly PanelWebViewer owner;
        private readonly WebSocketConnection socket;
        private readonly int fps;
        private readonly PanelPointerPump pointers;
        /// <summary>
        /// Guards texts, pending, subs, the status and info caches, lastFrameAt, gotFrame,
        /// focusTokens, overwrites and stopped. They are written from the stream, timer, pool and
        /// receive threads.
        /// </summary>
        private readonly object gate = new();
        /// <summary>
        /// Set after each post so the send thread wakes at once; without a signal it still checks
        /// every second.
        /// </summary>
        private readonly AutoResetEvent wake = new(false);
        private readonly Queue<string> texts = new();
        // Newer frames replace pending ones for the same panel: a slow viewer sees the
        // latest picture, not every intermediate one.
        private readonly Dictionary<string, byte[]> pending = new();
        private readonly Dictionary<string, IPanelSubscription> subs = new();
        /// <summary>
        /// Last status text and last info JSON sent for each panel, so Refresh sends only changes.
        /// </summary>
        private readonly Dictionary<string, string> lastStatus = new();
        private readonly Dictionary<string, string> lastInfo = new();
        private readonly Dictionary<string, DateTime> lastFrameAt = new();
        /// <summary>
        /// Panels that have delivered at least one frame in this session. It is never cleared, so
        /// the waiting text does not come back after the first frame.
        /// </summary>
        private readonly HashSet<string> gotFrame = new();
        // Tokens sent with a pointer-down, newest last: a focus report is relayed only for a token
        // in here, and consumes it.
        private readonly LinkedList<string> focusTokens = new();

        // Adapted once a second from frame overwrites (Adapt below).
        private int quality = DefaultQuality;
        // Cooldown between any two changes, and a longer calm spell needed after a step-down.
        private DateTime lastChangeAt = DateTime.MinValue;
        private DateTime lastStepDownAt = DateTime.MinValue;
        private DateTime lastStepUpAt = DateTime.MinValue;
        private int lastStepUpTo;
        // quality -> held until. Each repeated failure at a level inside FailedLevelWindow holds it
        // twice as long (capped at 15 min).
        private int failedLevel = -1;
        private int failedStrikeCount;
        private readonly Dictionary<int, DateTime> failedHoldUntil = new();
        /// <summary>
        /// Frames replaced in pending before they were sent, counted over the current one-second
        /// Adapt window.
        /// </summary>
        private int overwrites;
        /// <summary>
        /// Consecutive one-second windows without any overwrite.
        /// </summary>
        private int calmWindows;
        private System.Threading.Timer adaptTimer;
        // Liveness: a ping every PingIntervalMs; too many missed pongs close the socket.
        private System.Threading.Timer pingTimer;
        private int lastPongs;
        private int missedPongs;
        private bool stopped;
        /// <summary>
        /// Set only for profile-based sessions; the profile change handler calls it before
        /// refreshing.
        /// </summary>
        public Action OnProfilesChanged;

        public Session(PanelWebViewer owner, WebSocketConnection socket, int fps)
        {
            this.owner = owner;
            this.socket = socket;
            this.fps = fps;
            // One pointer pump per session, working on the viewer's shared stream.
            pointers = new PanelPointerPump(owner.stream);
        }

        public void Start()
        {
            // Gives the page its localized reconnecting text before anything else from this
            // method.
            var hello = new JsonObject
            {
                ["t"] = "strings",
                ["reconnecting"] = Tr.T("panel.web.reconnecting"),
            };
            PostText(hello.ToJsonString());
            // Every text and frame is written to the socket by this one thread; only the ping
            // control frame is sent from the pool.
            new Thread(SendLoop)
            {
                IsBackground = true,
                Name = "panel-web-send",
            }.Start();
            // Independent of stream events: the encoder can slip below its cap while the panel
            // window never changes (static image), and no event would ever rescue that cap.
            adaptTimer = new System.Threading.Timer(
                _ =>
                {
                    Adapt();
                    Watchdog();
                },
                null,
                1000,
                1000);
            pingTimer = new System.Threading.Timer(_ => Ping(), null, PingIntervalMs, PingIntervalMs);
        }

        // More than PingMissTolerance ticks without a pong close the socket; the ping itself goes
        // out on the pool.
        private void Ping()
        {
            // PongCount must grow between ticks. With an unchanged count, misses go 1, 2, 3, and
            // the close happens at 3; any new pong resets them to 0.
            var pongs = socket.PongCount;
            missedPongs = pongs == lastPongs ? missedPongs + 1 : 0;
            lastPongs = pongs;
            if (missedPongs > PingMissTolerance)
            {
                log.Information(
                    "Panel web viewer {Remote} missed {N} pongs - closing",
                    socket.Remote,
                    missedPongs);
                socket.Close();
                return;
            }
            ThreadPool.QueueUserWorkItem(_ =>
            {
                socket.SendPing();
                // The heartbeat text goes through the normal queue, behind any pending texts.
                PostText("{\"t\":\"heartbeat\"}");
            });
        }

        public void Stop()
        {
            // Timer callbacks that are already running find stopped set and return.
            adaptTimer?.Dispose();
            pingTimer?.Dispose();
            List<string> released;
            lock (gate)
            {
                stopped = true;
                // Subscriptions are disposed under the gate, and their pointer streams are
                // cancelled after the gate is released.
                released = subs.Keys.ToList();
                foreach (var sub in subs.Values)
                {
                    sub.Dispose();
                }
                subs.Clear();
            }
            foreach (var panelId in released)
            {
                pointers.CancelAll(panelId);
            }
            // Wakes the send thread so it sees stopped and ends.
            wake.Set();
        }

        /// <summary>
        /// The engine blocker and the panel list are read outside the gate. Inside it, panels no
        /// longer wanted are dropped first. Then, for each wanted id, the status and info are sent
        /// when changed, and the subscription is opened or closed to match whether capture is
        /// possible.
        /// </summary>
        public void Refresh(IReadOnlyList<string> panelIds)
        {
            var s = owner.stream;
            var blocker = PanelTexts.EngineBlocker(s, owner.settings);
            var engineReady = blocker == null;
            var windows = s.Panels;
            lock (gate)
            {
                if (stopped)
                {
                    return;
                }
                // Dropping a panel also discards its queued frame and cancels its pointer input.
                foreach (var gone in subs.Keys.Where(k => !panelIds.Contains(k)).ToList())
                {
                    subs[gone].Dispose();
                    subs.Remove(gone);
                    pending.Remove(gone);
                    pointers.CancelAll(gone);
                }
                foreach (var id in panelIds)
                {
                    var info = windows.FirstOrDefault(p => p.Id == id);
                    // A blocker text wins. Next comes panel gone, then the waiting text for a
                    // captured panel that has not sent a frame yet; otherwise the status is "".
                    var text = blocker ?? (info == null
                        ? Tr.T("panel.viewer.panelGone")
                        : info.ExternalUrl.Length == 0 && !gotFrame.Contains(id)
                            ? PanelTexts.Waiting(info)
                            : "");
                    if (!lastStatus.TryGetValue(id, out var old) || old != text)
                    {
                        lastStatus[id] = text;
                        var msg = new JsonObject
                        {
                            ["t"] = "status",
                            ["id"] = id,
                            ["text"] = text,
                        };
                        PostTextLocked(msg.ToJsonString());
                    }
                    // Info is compared by its serialized JSON, so a change in any field, such as
                    // width or the external rect, sends it again.
                    if (info != null)
                    {
                        var msg = new JsonObject
                        {
                            ["t"] = "info",
                            ["id"] = id,
                            ["name"] = info.Name,
                            ["width"] = info.Width,
                            ["height"] = info.Height,
                            ["externalUrl"] = info.ExternalUrl,
                            ["externalRect"] = info.ExternalRect.IsEmpty ? null : new JsonObject
                            {
                                ["x"] = info.ExternalRect.X,
                                ["y"] = info.ExternalRect.Y,
                                ["w"] = info.ExternalRect.Width,
                                ["h"] = info.ExternalRect.Height,
                            },
                        }.ToJsonString();
                        if (!lastInfo.TryGetValue(id, out var prev) || prev != msg)
                        {
                            lastInfo[id] = msg;
                            PostTextLocked(msg);
                        }
                    }
                    // An external window is never captured here.
                    var capture = engineReady && (info == null || info.ExternalUrl.Length == 0);
                    if (capture && !subs.ContainsKey(id))
                    {
                        var panelId = id;
                        // Opened at the current quality. Frames arrive on the subscription's
                        // thread and go through PostFrame.
                        subs[id] = s.Subscribe(id, fps, quality, f => PostFrame(panelId, f.Jpeg));
                        // Stamped at subscribe time, so Watchdog allows the first frame a full
                        // four seconds.
                        lastFrameAt[id] = DateTime.UtcNow;
                    }
                    else if (!capture && subs.TryGetValue(id, out var sub))
                    {
                        sub.Dispose();
                        subs.Remove(id);
                        pending.Remove(id);
                        pointers.CancelAll(id);
                    }
                }
            }
            wake.Set();
        }

        /// <summary>
        /// The caller must hold the gate and signal wake after releasing it. Unlike PostText, it
        /// does not check stopped.
        /// </summary>
        private void PostTextLocked(string text) => texts.Enqueue(text);

        /// <summary>
        /// Texts posted after Stop are dropped.
        /// </summary>
        public void PostText(string text)
        {
            lock (gate)
            {
                if (stopped)
                {
                    return;
                }
                texts.Enqueue(text);
            }
            wake.Set();
        }

        /// <summary>
        /// Only the newest frame per panel is kept. Replacing one that was never sent counts as an
        /// overwrite, which Adapt reads as overload.
        /// </summary>
        private void PostFrame(string panelId, byte[] jpeg)
        {
            lock (gate)
            {
                if (stopped)
                {
                    return;
                }
                if (pending.ContainsKey(panelId))
                {
                    overwrites++;
                }
                pending[panelId] = jpeg;
                // Any frame at all proves the capture loop is turning: the watchdog must not
                // mistake a steady low rate for a stall.
                lastFrameAt[panelId] = DateTime.UtcNow;
                // The first frame clears a leftover waiting text.
                if (gotFrame.Add(panelId) && lastStatus.TryGetValue(panelId, out var old) &&
                    (old == Tr.T("panel.settings.viewerWaiting") || old == Tr.T("panel.viewer.notCaptured")))
                {
                    lastStatus[panelId] = "";
                    var msg = new JsonObject
                    {
                        ["t"] = "status",
                        ["id"] = panelId,
                        ["text"] = "",
                    };
                    PostTextLocked(msg.ToJsonString());
                }
            }
            wake.Set();
        }

        /// <summary>
        /// Each pass takes one item under the gate and sends it outside the gate. All queued texts
        /// go before any frame. A failed send, or stopped, ends the thread.
        /// </summary>
        private void SendLoop()
        {
            try
            {
                while (true)
                {
                    wake.WaitOne(1000);
                    while (true)
                    {
                        string text = null;
                        string panelId = null;
                        byte[] jpeg = null;
                        lock (gate)
                        {
                            if (stopped)
                            {
                                return;
                            }
                            if (texts.Count > 0)
                            {
                                text = texts.Dequeue();
                            }
                            else if (pending.Count > 0)
                            {
                                // Frames leave in the dictionary's enumeration order, one panel at
                                // a time.
                                var first = pending.First();
                                panelId = first.Key;
                                jpeg = first.Value;
                                pending.Remove(panelId);
                            }
                        }
                        if (text != null)
                        {
                            if (!socket.SendText(text))
                            {
                                return;
                            }
                            continue;
                        }
                        if (jpeg == null)
                        {
                            break;
                        }
                        // Binary frame: 1 byte id length, id, JPEG.
                        var id = Encoding.UTF8.GetBytes(panelId);
                        var message = new byte[1 + id.Length + jpeg.Length];
                        // For id "p1", the message is [2, 'p', '1', then the JPEG bytes].
                        message[0] = (byte)Math.Min(255, id.Length);
                        Buffer.BlockCopy(id, 0, message, 1, Math.Min(255, id.Length));
                        Buffer.BlockCopy(jpeg, 0, message, 1 + Math.Min(255, id.Length), jpeg.Length);
                        if (!socket.SendBinary(message))
                        {
                            return;
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // Browser window closed mid-write.
            }
        }

        /// <summary>
        /// A focus report is relayed once, and only for a token recorded by a recent pointer-down;
        /// unknown or repeated tokens are dropped.
        /// </summary>
        private void PostFocus(PanelFocusReport report)
        {
            lock (gate)
            {
                if (stopped || !focusTokens.Contains(report.Token))
                {
                    return;
                }
                focusTokens.Remove(report.Token);
            }
            var message = new JsonObject
            {
                ["t"] = "focus",
                ["token"] = report.Token,
                ["editable"] = report.Editable,
                ["value"] = report.Value,
                ["inputType"] = report.InputType,
            }.ToJsonString();
            PostText(message);
        }

        public void OnFocus(PanelFocusReport report) => PostFocus(report);

        /// <summary>
        /// Runs every second on the timer thread, but not within one second of the last change. An
        /// overload steps down one level, unless already at 40. Calm windows step up one level
        /// after 10 in a row, or 20 if a step-down happened in the last 30 s, unless the next level
        /// is on hold. With no subscriptions it returns before resetting the overwrite count.
        /// </summary>
        private void Adapt()
        {
            var now = DateTime.UtcNow;
            bool overloaded;
            bool calm;
            List<IPanelSubscription> list;
            lock (gate)
            {
                if (stopped || subs.Count == 0)
                {
                    return;
                }
                // Each window is either overloaded or calm, decided only by whether any frame was
                // overwritten.
                overloaded = overwrites > 0;
                calm = overwrites == 0;
                overwrites = 0;
                list = subs.Values.ToList();
            }
            if (now - lastChangeAt < TransitionCooldown)
            {
                return;
            }
            var level = Array.IndexOf(Qualities, quality);
            if (overloaded)
            {
                calmWindows = 0;
                if (level <= 0)
                {
                    return;
                }
                // An overload within 60 s of the previous change marks the level being left as
                // failed. Repeats at the same level give holds of 60, 120, 240, 480 s, then 900 s.
                // For example, a step up to 85 followed by an overload 20 s later holds 85 for 60
                // s and drops to 75.
                if (now - lastChangeAt < FailedLevelWindow)
                {
                    failedStrikeCount = failedLevel == quality ? failedStrikeCount + 1 : 1;
                    failedLevel = quality;
                    var hold = TimeSpan.FromTicks(Math.Min(FailedLevelHoldMax.Ticks, FailedLevelHoldBase.Ticks << Math.Min(StepUpWindows, failedStrikeCount - 1)));
                    // The latest failure defines the hold. Keeping every slower level blocked from
                    // one burst would turn a short client throttle into a permanent downgrade.
                    failedHoldUntil.Clear();
                    failedHoldUntil[quality] = now + hold;
                    log.Debug("Panel web viewer {Remote} Q{Q} failed ({N}x) - held {S}s", socket.Remote, quality, failedStrikeCount, (int)hold.TotalSeconds);
                }
                SetQuality(Qualities[level - 1], list);
                lastChangeAt = lastStepDownAt = now;
                return;
            }
            if (calm)
            {
                var recentPenalty = now - lastStepDownAt < BurstPenaltyWindow;
                if (++calmWindows < (recentPenalty ? 20 : StepUpWindows))
                {
                    return;
                }
                calmWindows = 0;
                if (level >= Qualities.Length - 1)
                {
                    return;
                }
                var raised = Qualities[level + 1];
                // Only the level directly above is checked; the step-up waits until its hold time
                // has passed.
                if (failedHoldUntil.TryGetValue(raised, out var holdUntil) && now < holdUntil)
                {
                    return;
                }
                SetQuality(raised, list);
                lastChangeAt = lastStepUpAt = now;
                lastStepUpTo = raised;
                return;
            }
            calmWindows = 0;
        }

        // Resubscribes a panel whose frames stopped arriving.
        private void Watchdog()
        {
            // Checked every second. A subscription with no frame in four seconds is replaced at
            // the current fps and quality, and its stamp is reset, so each later try also gets
            // four seconds.
            var now = DateTime.UtcNow;
            var s = owner.stream;
            lock (gate)
            {
                if (stopped)
                {
                    return;
                }
                foreach (var id in subs.Keys.ToList())
                {
                    if (lastFrameAt.TryGetValue(id, out var last) && now - last < StallResubscribe)
                    {
                        continue;
                    }
                    subs[id].Dispose();
                    var panelId = id;
                    subs[id] = s.Subscribe(id, fps, quality, f => PostFrame(panelId, f.Jpeg));
                    lastFrameAt[id] = now;
                }
            }
        }

        /// <summary>
        /// Applies to the subscriptions Adapt saw at the start of the tick; subscriptions opened
        /// later read the quality field when they are created.
        /// </summary>
        private void SetQuality(int q, List<IPanelSubscription> list)
        {
            log.Debug("Panel web viewer {Remote} quality Q{Old} -> Q{New}", socket.Remote, quality, q);
            quality = q;
            foreach (var sub in list)
            {
                sub.Quality = q;
            }
        }

        // Pointer, wheel and text/key input from the page, in fractions of the panel window.
        public void OnMessage(string text, string defaultId)
        {
            JsonObject o;
            // Malformed or non-finite numbers read as 0.
            double Dbl(string key)
            {
                try
                {
                    return o[key] is JsonValue v && v.TryGetValue<double>(out var d) &&
                        !double.IsNaN(d) && !double.IsInfinity(d)
                        ? d
                        : 0;
                }
                catch (InvalidOperationException)
                {
                    return 0;
                }
            }
            // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
            int Num(string key) => (int)Math.Round(Dbl(key));
            try
            {
                // Valid JSON that is not an object leaves o null, and the type check below then
                // returns.
                o = JsonNode.Parse(text) as JsonObject;
            }
            catch (System.Text.Json.JsonException)
            {
                return;
            }
            // Messages without an id target defaultId.
            var t = o?["t"]?.ToString();
            if (t != "p" && t != "input")
            {
                return;
            }
            var id = o["id"]?.ToString();
            if (string.IsNullOrEmpty(id))
            {
                id = defaultId;
            }
            // Up and cancel pass even for panels that are no longer subscribed, so a pointer held
            // down when its panel was dropped can still be released.
            var release = t == "p" && (o["k"]?.ToString() == "up" || o["k"]?.ToString() == "cancel");
            lock (gate)
            {
                if (!release && !subs.ContainsKey(id ?? ""))
                {
                    return;
                }
            }
            if (t == "input")
            {
                if (o["kind"]?.ToString() == "text")
                {
                    // Text is sent as one value; among key events only Enter is forwarded.
                    owner.stream.SendText(id, o["value"]?.ToString() ?? "");
                }
                else if (o["kind"]?.ToString() == "key")
                {
                    if (o["key"]?.ToString() == "Enter")
                    {
                        owner.stream.SendKey(id, "Enter");
                    }
                }
                return;
            }
            var kind = o["k"]?.ToString();
            if (kind == "wheel")
            {
                // Wheel delta is clamped to -1000..1000; the position is rounded to integers like
                // pointer positions.
                pointers.PostWheel(id, Num("x"), Num("y"), Math.Max(-1000d, Math.Min(1000d, Dbl("dy"))));
                return;
            }
            var action = kind switch
            {
                "down" => PanelPointerKind.Down,
                "move" => PanelPointerKind.Move,
                "up" => PanelPointerKind.Up,
                "cancel" => PanelPointerKind.Cancel,
                _ => (PanelPointerKind?)null,
            };
            if (action == null)
            {
                return;
            }
            // Only a pointer-down gets a delay. A given "d" is rounded and clamped to 0..5000 ms,
            // so 7000 gives 5000; without "d" the touch delay setting applies.
            var delay = action == PanelPointerKind.Down
                ? o["d"] is JsonValue
                    ? Math.Max(0, Math.Min(5000, Num("d")))
                    : owner.settings.PanelTouchClickDelayMs
                : 0;
            string focusToken = null;
            if (action == PanelPointerKind.Down)
            {
                focusToken = o["f"]?.ToString();
                // Tokens longer than 64 characters are ignored. At most 32 are kept, so the 33rd
                // down drops the oldest.
                if (!string.IsNullOrEmpty(focusToken) && focusToken.Length <= 64)
                {
                    lock (gate)
                    {
                        focusTokens.AddLast(focusToken);
                        while (focusTokens.Count > 32)
                        {
                            focusTokens.RemoveFirst();
                        }
                    }
                }
                else
                {
                    focusToken = null;
                }
            }
            pointers.Post(id, action.Value, Num("x"), Num("y"), delay, focusToken);
        }
    }
}
