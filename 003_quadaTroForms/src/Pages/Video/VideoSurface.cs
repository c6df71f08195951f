/*
 * Plays video requests from a store inside an embedded WebView2 page, and talks to that page only
 * through JSON web messages. The browser starts once its control gets a parent: it maps a virtual
 * host to the local web folder and navigates there. When the page reports "ready", Sync sends
 * volume, picture and load messages for the request whose Inline flag matches this surface. A
 * second virtual host serves the folder of the current video file, and changing that folder
 * reloads the page and waits for another "ready". The paths that cannot play call store.Finish so
 * the store learns the request is over: fallback shown, missing file, mapping failure, process
 * failure, playback end and playback error.
 */
using System.ComponentModel;
using System.IO;
using System.Text.Json.Nodes;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using License = quadaTro.Core.Auth.License;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using Serilog;
using UiThread = quadaTro.Core.Threading.UiThread;

namespace quadaTro.Forms.Pages.Video;

public sealed class VideoSurface : Flex {
    private static readonly ILogger log = Serilog.Log.ForContext<VideoSurface>();
    private const string PageHost = "video.quadatro.example";
    private const string MediaHost = "media.quadatro.example";
    private readonly VideoStore store;
    private readonly UserSettings settings;
    /// <summary>
    /// Decides which requests this surface plays: only those whose Inline flag equals this value
    /// (see Wanted).
    /// </summary>
    private readonly bool inline;
    // Hidden until Initialize has the browser ready (see MapView).
    private readonly WebView2Host web = new() { Visible = false };
    private readonly SkAlert fallback = new() { Kind = Kind.Warning, Icon = "TvOutline", Title = "video.unavailable", Visible = false };
    private readonly SkAlert audioOnly = Layouts.Locked("license.fullRequiredTitle", "video.audioOnly");
    /// <summary>
    /// When this is false, the audio-only alert is shown and the page is told picture=false.
    /// </summary>
    private static bool Picture => SubscriptionStatus.IsPurchased();
    /// <summary>
    /// The request last sent to the page, or null after a stop, reload or "ready". Sync compares it
    /// with Wanted so it does not resend the same request, and "ended" or "error" finish it.
    /// </summary>
    private VideoRequest? loaded;
    /// <summary>
    /// The folder now mapped to MediaHost. Sync compares it case-insensitively with the folder of
    /// the next file.
    /// </summary>
    private string? mappedFolder;
    /// <summary>
    /// Set only by the page's "ready" message, and cleared when the folder is remapped or the
    /// browser process fails.
    /// </summary>
    private bool ready;
    private bool initializing;
    public VideoSurface(VideoStore store, UserSettings settings, bool inline) {
        this.store = store;
        this.settings = settings;
        this.inline = inline;
        audioOnly.Visible = !Picture;
        Add(audioOnly).Add(web, FlexSize.Fill()).Add(fallback);
        // Initialize is posted every time the browser is reparented. Its guards make later calls
        // do nothing once the core exists or while a start is in progress.
        web.Browser.ParentChanged += (_, _) => UiThread.Post(Initialize);
        store.PropertyChanged += OnStoreChanged;
        settings.PropertyChanged += OnSettingsChanged;
        // License changes are posted to the UI thread before they touch the alert or the page.
        License.Changed += _ => UiThread.Post(ApplyPicture);
    }
    private void ApplyPicture() {
        audioOnly.Visible = !Picture;
        PostPicture();
    }
    private void PostPicture() => Post(new JsonObject { ["type"] = "picture", ["value"] = Picture });
    private static string Folder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web", "video");
    /// <summary>
    /// Example: if store.Current has Inline=true, the video page surface (inline=false) sees null
    /// here and so stops playback.
    /// </summary>
    private VideoRequest? Wanted => store.Current is { } r && r.Inline == inline ? r : null;
    private void OnStoreChanged(object? sender, PropertyChangedEventArgs e) {
        // Pause and play are forwarded only while a request is loaded on the page.
        if (e.PropertyName == nameof(VideoStore.Current)) Sync();
        else if (e.PropertyName == nameof(VideoStore.Paused) && loaded is not null) Post(new JsonObject { ["type"] = store.Paused ? "pause" : "play" });
    }
    private void OnSettingsChanged(object? sender, PropertyChangedEventArgs e) {
        if (e.PropertyName == nameof(UserSettings.AnnouncementVolume)) PostVolume();
    }
    private void Sync() {
        var wanted = Wanted;
        // With the fallback up no page will report ready: the request finishes at once, as in ShowFallback.
        if (fallback.Visible) { store.Finish(wanted); return; }
        // Nothing is sent before the page is ready. The "ready" handler resets loaded to null and
        // calls Sync again, so a request that arrived early is picked up then.
        if (!ready || wanted == loaded) return;
        loaded = wanted;
        // A null request clears loaded and stops the page without calling Finish.
        if (wanted is null) { Post(new JsonObject { ["type"] = "stop" }); return; }
        var core = web.Browser.CoreWebView2;
        string folder = Path.GetDirectoryName(wanted.Path) ?? "";
        // loaded already holds this request here, so later Syncs with the same request return at
        // the equality check above.
        if (core is null || !File.Exists(wanted.Path)) { log.Warning("Video file missing: {Path}", wanted.Path); store.Finish(wanted); return; }
        try {
            // Remapping MediaHost needs a page reload. The mapping is swapped, ready and loaded
            // are cleared, and the load message waits for the next "ready". Example: playing
            // C:\A\x.mp4 and then C:\B\y.mp4 reloads the page, while a later C:\B\z.mp4 goes
            // straight to load.
            if (!string.Equals(folder, mappedFolder, StringComparison.OrdinalIgnoreCase)) {
                if (mappedFolder is not null) core.ClearVirtualHostNameToFolderMapping(MediaHost);
                core.SetVirtualHostNameToFolderMapping(MediaHost, folder, CoreWebView2HostResourceAccessKind.Allow);
                mappedFolder = folder;
                ready = false;
                loaded = null;
                core.Reload();
                return;
            }
        } catch (Exception ex) when (ex is ArgumentException or InvalidOperationException) { log.Warning(ex, "Map video folder {Folder} failed", folder); store.Finish(wanted); return; }
        // Volume and picture state are sent before load so the new video starts with the current
        // values.
        PostVolume();
        PostPicture();
        Post(new JsonObject { ["type"] = "load", ["src"] = "https://" + MediaHost + "/" + Uri.EscapeDataString(Path.GetFileName(wanted.Path)) });
        // This is sent after load so a paused store starts the new video paused.
        if (store.Paused) Post(new JsonObject { ["type"] = "pause" });
        log.Information("Video {File} ({Broadcast}, {Where})", Path.GetFileName(wanted.Path), wanted.BroadcastName, inline ? "PA page" : "video page");
    }
    private async void Initialize() {
        var browser = web.Browser;
        // This guards against repeated posts from ParentChanged, a disposed control and a browser
        // that is already started.
        if (initializing || browser.IsDisposed || browser.CoreWebView2 is not null) return;
        initializing = true;
        try {
            // Missing page files or a missing runtime show the fallback before any await.
            if (!File.Exists(Path.Combine(Folder, "index.html"))) { ShowFallback("map.resourcesMissing"); return; }
            if (WebView2Host.RuntimeVersion is null) { ShowFallback("map.runtimeMissing"); return; }
            var env = await WebView2Host.EnvironmentAsync();
            // The control can be disposed while the awaits are running, and these checks stop the
            // setup in that case.
            if (browser.IsDisposed) return;
            await browser.EnsureCoreWebView2Async(env);
            if (browser.IsDisposed) return;
            var core = browser.CoreWebView2;
            core.Settings.AreDefaultContextMenusEnabled = false;
            core.Settings.IsStatusBarEnabled = false;
            core.Settings.IsZoomControlEnabled = false;
            core.Settings.AreDevToolsEnabled = false;
            // PageHost serves the player page from Folder, which is the web/video directory under
            // the application base.
            core.SetVirtualHostNameToFolderMapping(PageHost, Folder, CoreWebView2HostResourceAccessKind.Allow);
            core.WebMessageReceived += OnMessage;
            // When the browser process fails, ready and loaded are cleared and the current
            // matching request is finished.
            core.ProcessFailed += (_, _) => { ready = false; loaded = null; store.Finish(Wanted); };
            core.NavigationStarting += (_, e) => { if (!e.Uri.StartsWith("https://" + PageHost + "/", StringComparison.OrdinalIgnoreCase)) e.Cancel = true; };
            // New-window requests are marked handled, so no popup window is created.
            core.NewWindowRequested += (_, e) => { e.Handled = true; };
            core.Navigate("https://" + PageHost + "/index.html");
            // The browser is shown only after setup succeeds and navigation has been issued.
            web.Visible = true;
        } catch (Exception ex) { log.Error(ex, "Video (WebView2) initialization failed"); ShowFallback("map.initFailed"); }
        finally { initializing = false; }
    }
    /// <summary>
    /// Hides the browser, shows the alert with the given text key, re-measures the layout and
    /// finishes the wanted request. After this, Sync finishes every request as soon as it arrives.
    /// </summary>
    private void ShowFallback(string textKey) {
        fallback.Text = textKey;
        fallback.Visible = true;
        web.Visible = false;
        InvalidateMeasure();
        store.Finish(Wanted);
    }
    private void OnMessage(object? sender, CoreWebView2WebMessageReceivedEventArgs e) {
        JsonObject? message;
        // Malformed JSON is ignored. JSON that is not an object yields a null message, and the
        // switch matches no case for null.
        try { message = JsonNode.Parse(e.WebMessageAsJson) as JsonObject; } catch (System.Text.Json.JsonException) { return; }
        switch ((string?)message?["type"]) {
            // Resetting loaded forces Sync to send the wanted request to the freshly loaded page.
            case "ready": ready = true; loaded = null; Sync(); break;
            case "ended": store.Finish(loaded); break;
            case "error": log.Warning("Video playback failed: {Message}", (string?)message!["message"]); store.Finish(loaded); break;
        }
    }
    /// <summary>
    /// Scales the 0–100 setting to the 0–1 range sent to the page. For example, 75 becomes 0.75.
    /// </summary>
    private void PostVolume() => Post(new JsonObject { ["type"] = "volume", ["value"] = settings.AnnouncementVolume / 100.0 });
    /// <summary>
    /// This does nothing before the core exists, and it drops the message if the browser throws
    /// because it is invalid or disposed.
    /// </summary>
    private void Post(JsonObject message) { try { web.Browser.CoreWebView2?.PostWebMessageAsJson(message.ToJsonString()); } catch (Exception ex) when (ex is InvalidOperationException or ObjectDisposedException) { } }
}
