using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using quadaTro.Core.Auth;
using quadaTro.Core.I18n;
using quadaTro.Core.Panels;
using quadaTro.Core.Web;
using quadaTro.Forms;
using quadaTro.Forms.Pages.Settings;
using quadaTro.Forms.Panels;
using quadaTro.Functions.Raas;
using quadaTro.Functions.Raas.Display;
using Xunit;
using static quadaTro.Tests.Elements;

namespace quadaTro.Tests.Panels;

/// <summary>The panel jobs as the program joins them: settings section, windows, profiles, auto-run and the web viewer.</summary>
[Collection("License")]
public sealed class PanelJobsTests
{
    /// <summary>
    /// A licensed subscription is the gate for the panel jobs. The tests set it on the static
    /// License, hence the shared collection.
    /// </summary>
    private static void Subscribe() => License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, SubscriptionActive = true });

    /// <summary>
    /// This pumps the Windows Forms message loop while waiting, so timers and marshalled calls can
    /// run; Wait.Until takes seconds, so 4000 ms becomes 4.0.
    /// </summary>
    private static void Pump(Func<bool> done, int ms = 4000) => Wait.Until(done, Application.DoEvents, ms / 1000.0);

    [Fact]
    public void The_panel_section_builds_behind_a_subscription()
    {
        using var scope = new PanelScope();
        scope.Profiles.Create("A320").Layout = new PanelLayout { Placements = { new PanelLayoutPlacement { Type = PanelPlacementType.Panel, SourceId = "pfd", Width = 400, Height = 300 } } };
        // The section reads these statics when it is created, so they are set before Section is
        // called.
        SettingsSection.PanelProfiles = scope.Profiles;
        SettingsSection.PanelStream = scope.Services.GetRequiredService<IPanelStream>();
        SettingsSection.Sim = scope.Sim;
        SettingsSection.Shared = scope.Store.Current;

        // A permanent licence without a subscription leaves the section's content hidden.
        License.Set(new LicenseInfo { Kind = LicenseKind.Permanent });
        var locked = Section("panel");
        Assert.False(locked.Children[0].Visible);

        Subscribe();
        var section = Section("panel");
        section.EnsureBuilt();
        Assert.True(section.Children[0].Visible);
    }

    [Fact]
    public void The_panel_windows_open_from_the_container()
    {
        using var scope = new PanelScope();
        var profile = scope.Profiles.Create("Test");
        profile.Fragments.Add(new PanelFragment { Id = "f1", Name = "PFD top", PanelId = "pfd", Width = 200, Height = 100 });
        profile.Templates.Add(new PanelTemplate { Id = "t1", Name = "Glass", Items = { new PanelTemplateItem { Id = "i1", Type = PanelTemplateItemType.Fragment, SourceId = "f1", Width = 200, Height = 100 } } });
        scope.Profiles.Save();

        foreach (var (key, args) in new (string, object)[]
                 {
                     (PanelDiscoverWindow.Key, null), (PanelProfilesWindow.Key, null),
                     (PanelViewerWindow.Key, new PanelViewerWindow.Args("pfd")),
                     (PanelCanvasWindow.Key, new PanelCanvasWindow.Args(profile.Id, PanelPlacementType.Template, "t1")),
                 })
        {
            // Each window is closed and disposed after one pump, so no window stays open for later
            // tests.
            var form = WindowManager.Show(key, args);
            Assert.NotNull(form);
            Application.DoEvents();
            form.Close();
            form.Dispose();
        }
    }

    [Fact]
    public void A_left_edge_dragged_past_the_canvas_stops_at_it_and_keeps_the_right_edge()
    {
        var item = new PanelTemplateItem { Id = "i1", Type = PanelTemplateItemType.Panel, SourceId = "pfd", X = 10, Y = 50, Width = 100, Height = 80 };
        var editor = new TemplateEditor();
        editor.Bind(new PanelProfile(), new PanelTemplate { CanvasWidth = 400, CanvasHeight = 300, Items = { item } }, _ => null, id => id);
        editor.Selected = item;
        // On a surface 12 pixels larger than the canvas, a canvas pixel is a screen pixel, 6 pixels in.
        using var surface = Show(editor, new System.Drawing.Size(412, 312));
        // The pointer goes down at canvas (10, 90), on the item's left edge (X 10, Y 50 to 130).
        surface.RemotePointer(quadaTro.Controls.SkRemotePointer.Down, new System.Drawing.PointF(16, 96));
        // Screen -30 is canvas -36, which is left of the canvas, so the edge stops at 0.
        surface.RemotePointer(quadaTro.Controls.SkRemotePointer.Move, new System.Drawing.PointF(-30, 96));
        surface.RemotePointer(quadaTro.Controls.SkRemotePointer.Up, new System.Drawing.PointF(-30, 96));
        // The right edge stays at 10 + 100 = 110, so the width grows to 110 - 0 = 110.
        Assert.Equal((0, 110), (item.X, item.Width));
    }

    [Fact]
    public void A_saved_profile_loads_back_and_is_found_by_its_aircraft()
    {
        using var scope = new PanelScope();
        var folder = System.IO.Path.Combine(scope.Dir, "profiles");
        var profiles = new PanelProfiles(folder);
        var saved = profiles.Create("Airbus");
        saved.AircraftPattern = "A32[01]";
        saved.TouchClickDelayMs = 250;
        saved.Fragments.Add(new PanelFragment { Id = profiles.NewId("frag"), Name = "ND", PanelId = "nd", X = 10, Y = 20, Width = 300, Height = 200 });
        saved.Layout = new PanelLayout { Aircraft = "Airbus A320neo", Placements = { new PanelLayoutPlacement { Type = PanelPlacementType.Fragment, SourceId = saved.Fragments[0].Id, X = 5, Width = 300, Height = 200, Fit = "stretch" } } };
        profiles.Save();

        var loaded = new PanelProfiles(folder);
        var profile = Assert.Single(loaded.Profiles);
        // Equal exports after a reload show that every field, including the delay and Fit,
        // survives the file.
        Assert.Equal(loaded.Export(saved.Id), profiles.Export(saved.Id));
        Assert.Equal(PanelPlacementType.Fragment, profile.Layout.Placements[0].Type);
        // "A32[01]" is a regular expression and case is ignored, so "a320neo" matches.
        Assert.Same(profile, loaded.MatchForAircraft("Airbus a320neo"));
        Assert.Null(loaded.MatchForAircraft("Boeing 737-800"));
    }

    [Fact]
    public async Task The_auto_run_opens_the_layout_of_the_matching_profile_only_with_a_subscription()
    {
        using var scope = new PanelScope();
        scope.Store.Current.PanelCaptureEnabled = true;
        var profile = scope.Profiles.Create("Airbus");
        profile.AircraftPattern = "A320";
        profile.Layout = new PanelLayout { Placements = { new PanelLayoutPlacement { Type = PanelPlacementType.Panel, SourceId = "pfd", X = 40, Y = 40, Width = 400, Height = 300 } } };
        scope.Profiles.Save();
        var autoRun = scope.Services.GetServices<IHostedService>().OfType<PanelAutoRunService>().Single();
        using var main = new Form();
        // Reset to null in finally, so later tests don't see this form.
        WindowManager.MainForm = main;
        try
        {
            License.Set(new LicenseInfo { Kind = LicenseKind.Permanent });
            await autoRun.StartAsync(CancellationToken.None);
            scope.Sim.Title = "Airbus A320neo";
            // The condition is never true, so this waits the full 2.5 s to give the auto-run every
            // chance to open a window without the subscription.
            Pump(() => false, 2500);
            Assert.Empty(WindowManager.Get(PanelViewerWindow.Key));

            // The gate is checked before the title counts as handled, so subscribing later still runs it.
            Subscribe();
            Pump(() => WindowManager.Get(PanelViewerWindow.Key).Count > 0);
            var viewer = (PanelViewerWindow)Assert.Single(WindowManager.Get(PanelViewerWindow.Key));
            Assert.Equal("pfd", viewer.PanelId);

            // Switching the capture off closes the panel windows.
            scope.Store.Current.PanelCaptureEnabled = false;
            Pump(() => WindowManager.Get(PanelViewerWindow.Key).Count == 0);
            Assert.Empty(WindowManager.Get(PanelViewerWindow.Key));
        }
        finally
        {
            // Stopped in finally, so the service does not keep watching the title after the test.
            await autoRun.StopAsync(CancellationToken.None);
            WindowManager.MainForm = null;
        }
    }

    private static async Task<string> ReceiveText(ClientWebSocket client)
    {
        // A single receive of up to 64 KiB; the 5 s token turns a missing message into a
        // cancellation instead of a hang.
        var buffer = new byte[64 * 1024];
        using var timeout = new CancellationTokenSource(5000);
        var got = await client.ReceiveAsync(new ArraySegment<byte>(buffer), timeout.Token);
        return Encoding.UTF8.GetString(buffer, 0, got.Count);
    }

    [Fact]
    public async Task The_web_viewer_serves_its_page_and_tells_a_browser_that_no_frame_comes()
    {
        using var scope = new PanelScope();
        scope.Store.Current.PanelCaptureEnabled = true;
        // Single() resolves the viewer and checks that it is registered exactly once.
        scope.Services.GetServices<IHostedService>().OfType<PanelWebViewer>().Single();
        var web = scope.Services.GetRequiredService<IWebAccess>();
        // No Start call is made here: turning the setting on is what serves the URLs, and only on
        // loopback.
        scope.Store.Current.WebAccessEnabled = true;
        var root = Assert.Single(web.Urls);
        Assert.StartsWith("http://127.0.0.1:", root);

        using var http = new HttpClient();
        var page = await http.GetAsync(root + "panel/pfd?fit=contain&fps=30");
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Contains("/panel/ws", await page.Content.ReadAsStringAsync());

        using var client = new ClientWebSocket();
        await client.ConnectAsync(new Uri(root.Replace("http:", "ws:") + "panel/ws?id=pfd"), CancellationToken.None);
        var status = JsonNode.Parse(await ReceiveText(client));
        while (status["t"].ToString() != "status") status = JsonNode.Parse(await ReceiveText(client));
        // With no simulator the capture is stopped, so the browser is told that no frame is
        // coming.
        Assert.Equal(("pfd", Tr.T("panel.viewer.sessionStopped")), (status["id"].ToString(), status["text"].ToString()));
        await client.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
    }

    [Fact]
    public async Task The_web_viewer_tells_a_browser_that_its_profile_is_missing()
    {
        using var scope = new PanelScope();
        scope.Store.Current.PanelCaptureEnabled = true;
        scope.Services.GetServices<IHostedService>().OfType<PanelWebViewer>().Single();
        var web = scope.Services.GetRequiredService<IWebAccess>();
        web.Start();

        using var client = new ClientWebSocket();
        // An unknown profile id gets the missing-profile text rather than a closed socket.
        await client.ConnectAsync(new Uri(web.Urls[0].Replace("http:", "ws:") + "panel/ws?profile=none&template=t1"), CancellationToken.None);
        var status = JsonNode.Parse(await ReceiveText(client));
        while (status["t"].ToString() != "status") status = JsonNode.Parse(await ReceiveText(client));
        Assert.Equal(Tr.T("panel.settings.canvasMissingProfile"), status["text"].ToString());
        await client.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
    }

    [Fact]
    public async Task The_web_viewer_passes_on_the_frames_that_arrive()
    {
        var stream = new StreamWithFrames();
        using var scope = new PanelScope(s => s.AddSingleton<IPanelStream>(stream));
        scope.Store.Current.PanelCaptureEnabled = true;
        scope.Services.GetServices<IHostedService>().OfType<PanelWebViewer>().Single();
        var web = scope.Services.GetRequiredService<IWebAccess>();
        web.Start();

        using var client = new ClientWebSocket();
        // 500 fps is asked for; the subscription below shows it capped at 120.
        await client.ConnectAsync(new Uri(web.Urls[0].Replace("http:", "ws:") + "panel/ws?id=pfd&fps=500"), CancellationToken.None);
        Assert.True(stream.Subscribed.Wait(5000));
        Assert.Equal(120, stream.Fps);
        stream.Push(new byte[] { 0xFF, 0xD8, 1, 2, 3 });
        var buffer = new byte[1024];
        while (true)
        {
            using var timeout = new CancellationTokenSource(5000);
            var got = await client.ReceiveAsync(new ArraySegment<byte>(buffer), timeout.Token);
            // Text messages such as status are skipped until the frame arrives.
            if (got.MessageType != WebSocketMessageType.Binary) continue;
            // A frame is the id length (3), the ASCII id "pfd", then the JPEG bytes unchanged
            // (0xFF 0xD8 starts a JPEG).
            Assert.Equal(new byte[] { 3, (byte)'p', (byte)'f', (byte)'d', 0xFF, 0xD8, 1, 2, 3 }, buffer.Take(got.Count).ToArray());
            break;
        }
        await client.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
    }

    [Fact]
    public void A_captured_panel_joins_the_raas_displays_and_gets_its_messages_over_the_capture()
    {
        var stream = new StreamWithFrames();
        using var scope = new PanelScope(s => s.AddSingleton<IPanelStream>(stream));
        scope.Sim.Title = "A320";
        var raas = scope.Services.GetRequiredService<RaasModule>();
        // The display name comes from the stream's panel Name, "PFD".
        var panel = Assert.Single(raas.DisplayServer.Panels);
        Assert.Equal(("pfd", "PFD"), (panel.Id, panel.DisplayName));

        // The display is tied to the panel by PanelName, and the self test shows RAAS TEST on it.
        raas.Displays.TestDisplays = [new RaasDisplay { ID = "CPT", PanelName = "PFD" }];
        raas.Displays.HoldAwake(true);
        raas.SelfTest();
        // Frames are added under the same lock in SendRaasFrame, which may run on another thread.
        bool Shown() { lock (stream.RaasFrames) return stream.RaasFrames.Any(f => f.StartsWith("pfd show:<div id=\"CPT\"") && f.EndsWith(">RAAS TEST</div>")); }
        Assert.True(Wait.Until(Shown), string.Join("\n", stream.RaasFrames));
    }

    /// <summary>A capture attached to a simulator in flight, whose frames the test hands in.</summary>
    private sealed class StreamWithFrames : IPanelStream, IPanelSubscription
    {
        private Action<PanelFrame> onFrame;
        public readonly ManualResetEventSlim Subscribed = new();
        public int Fps;
        /// <summary>
        /// Running and in flight, so the viewer and RAAS treat the capture as live.
        /// </summary>
        public PanelEngineStatus Status { get; } = new() { Running = true, DllInjected = true, IsInFlight = true, GraphicsApi = 12 };
        public IReadOnlyList<PanelInfo> Panels { get; } = new[] { new PanelInfo { Id = "pfd", Name = "PFD", Width = 800, Height = 600, GpuMatched = true } };
        public IReadOnlyList<PanelCandidateRow> CandidateRows { get; } = Array.Empty<PanelCandidateRow>();
        /// <summary>
        /// These events are never raised; subscribers are accepted and dropped.
        /// </summary>
        public event EventHandler StatusChanged { add { } remove { } }
        public event EventHandler PanelsChanged { add { } remove { } }
        public event EventHandler CandidatesChanged { add { } remove { } }
        public event EventHandler<PanelFocusReport> FocusReported { add { } remove { } }
        public int TargetFps { get; set; }
        public int Quality { get; set; }
        public IPanelSubscription Subscribe(string panelId, int fps, int quality, Action<PanelFrame> frame)
        {
            Fps = fps;
            onFrame = frame;
            Subscribed.Set();
            return this;
        }
        /// <summary>
        /// Only call this after Subscribe; before it, onFrame is null.
        /// </summary>
        public void Push(byte[] jpeg) => onFrame(new PanelFrame { Jpeg = jpeg });
        public void Dispose() { }
        public void SendPointer(string panelId, PanelPointerKind kind, int x, int y, int pointerId, int delayMs, string focusToken) { }
        public void SendWheel(string panelId, int x, int y, double deltaY) { }
        public void SendText(string panelId, string text) { }
        public void SendKey(string panelId, string key) { }
        public void SetCandidatePick(string panelId, int pick) { }
        public readonly List<string> RaasFrames = new();
        public void SendRaasFrame(string panelId, string frame) { lock (RaasFrames) RaasFrames.Add(panelId + " " + frame); }
    }
}
