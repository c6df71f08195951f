/*
 * Hosts a WebView2 control inside the Sk element tree. On offscreen canvases it paints a cached
 * PNG snapshot, which Draw refreshes through Capture at most once a second. When remote
 * interaction is active, pointer events become Chrome DevTools Input.dispatchMouseEvent calls.
 * These are chained in order on the UI context, and each one forces a fresh capture 120 ms after
 * it is sent. All instances share one lazily created browser environment.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using quadaTro.Controls;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Serilog;
using MouseButtons = System.Windows.Forms.MouseButtons;

namespace quadaTro.Forms;

/// <summary>WebView2 的 Sk 宿主：离屏绘制页面快照，远程交互时把指针转发为 CDP 鼠标事件。</summary>
public sealed class WebView2Host : SkNativeHost
{
    private static readonly Serilog.ILogger log = Serilog.Log.ForContext<WebView2Host>();

    private static Task<CoreWebView2Environment>? environment;
    private Bitmap? snapshot;
    /// <summary>
    /// MinValue makes the first offscreen Draw capture at once.
    /// </summary>
    private DateTime snapshotAt = DateTime.MinValue;
    private bool capturing;
    /// <summary>
    /// This is set only after a forwarded press, so moves report the left button held and a release
    /// is sent only to match a press.
    /// </summary>
    private bool remoteDown;
    /// <summary>
    /// This is the tail of the serial dispatch chain; each new event is appended after it.
    /// </summary>
    private Task remoteChain = Task.CompletedTask;

    public WebView2Host() : base(new WebView2
    {
        DefaultBackgroundColor = ThemeManager.AppBackground,
    })
    {
    }

    public WebView2 Browser => (WebView2)Native;

    /// <summary>为 true 时转发指针输入；false 为只显示快照的预览实例。</summary>
    public bool RemoteInteractive { get; set; }

    private static string UserDataFolder => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "quadaTro", "WebView2");

    /// <summary>运行时版本；取不到时为 null。</summary>
    public static string? RuntimeVersion
    {
        get
        {
            try { return CoreWebView2Environment.GetAvailableBrowserVersionString(); }
            catch (Exception) { return null; }
        }
    }

    /// <summary>全进程共享环境：首次调用或上次失败/取消时重新创建。</summary>
    public static Task<CoreWebView2Environment> EnvironmentAsync()
    {
        // A pending or successful task is reused, so concurrent callers share one creation; only a
        // failed or cancelled one is replaced.
        if (environment == null || environment.IsFaulted || environment.IsCanceled)
        {
            // The autoplay switch lets page media start without a user gesture.
            environment = CoreWebView2Environment.CreateAsync(null, UserDataFolder,
                new CoreWebView2EnvironmentOptions("--autoplay-policy=no-user-gesture-required"));
        }
        return environment;
    }

    protected override void Draw(SkCanvas c)
    {
        if (!c.Offscreen) return;
        var rect = new RectangleF(PointF.Empty, Bounds.Size);
        if (snapshot != null) c.DrawBitmap(snapshot, rect);
        else c.FillRect(rect, Theme.Screen);
        // Refresh depends on redraws: a snapshot is requested only while Draw keeps running, and
        // only once 1 s has passed since the last capture started.
        if ((DateTime.UtcNow - snapshotAt).TotalMilliseconds >= 1000) Capture();
    }

    protected override void OnPointerDown(SkPointerEventArgs e)
    {
        base.OnPointerDown(e);
        if (!Remote(e)) return;
        remoteDown = true;
        SendMouse("mousePressed", e.Position, e.Button, 0, 0);
        e.Handled = true;
    }

    protected override void OnPointerMove(SkPointerEventArgs e)
    {
        base.OnPointerMove(e);
        // While a press is forwarded, moves always report the left button, whichever button was
        // pressed.
        if (Remote(e)) SendMouse("mouseMoved", e.Position, remoteDown ? MouseButtons.Left : MouseButtons.None, 0, 0);
    }

    protected override void OnPointerUp(SkPointerEventArgs e)
    {
        base.OnPointerUp(e);
        if (!Remote(e) || !remoteDown) return;
        remoteDown = false;
        SendMouse("mouseReleased", e.Position, e.Button, 0, 0);
    }

    protected override void OnCaptureLost()
    {
        base.OnCaptureLost();
        // Losing capture clears the flag without sending a release to the page.
        remoteDown = false;
    }

    protected override void OnPointerWheel(SkPointerEventArgs e)
    {
        base.OnPointerWheel(e);
        if (!Remote(e)) return;
        // Wheel delta is negated because a positive Windows delta scrolls up while a positive CDP
        // deltaY scrolls down. Without panning, Delta 120 gives -100 CSS pixels. With panning,
        // Delta 100 and CssPerDesign 0.5 give -0.5.
        float step = SkSurface.RemotePanActive ? -e.Delta / 100f * CssPerDesign : -e.Delta / 120f * 100f;
        SendMouse("mouseWheel", e.Position, MouseButtons.None, 0, step);
        e.Handled = true;
    }

    private bool Remote(SkPointerEventArgs e)
        => RemoteInteractive && SkSurface.RemoteInputActive
           && !Browser.IsDisposed && Browser.CoreWebView2 != null;

    /// <summary>设计单位 → CSS 像素：计入画面缩放、设备 DPI 与页面缩放。</summary>
    private float CssPerDesign
    {
        get
        {
            float du = Surface?.Scale ?? 1;
            float deviceScale = Browser.DeviceDpi / 96f;
            float pageZoom = (float)Browser.ZoomFactor;
            // For example, Scale 2, DPI 96 and zoom 1.25 give 2 / 1 / 1.25 = 1.6. Zero scale or
            // zoom values fall back to 1.
            return du / (deviceScale > 0 ? deviceScale : 1) / (pageZoom > 0 ? pageZoom : 1);
        }
    }

    private void SendMouse(string type, PointF local, MouseButtons button, float dx, float dy)
    {
        float cssPerDu = CssPerDesign;
        var parameters = new JsonObject
        {
            ["type"] = type,
            ["x"] = Math.Round(local.X * cssPerDu, 1),
            ["y"] = Math.Round(local.Y * cssPerDu, 1),
            ["button"] = button == MouseButtons.Right ? "right" : button == MouseButtons.Left ? "left" : "none",
            ["buttons"] = type == "mouseReleased" ? 0 : button == MouseButtons.Right ? 2 : button == MouseButtons.Left ? 1 : 0,
            ["clickCount"] = type == "mousePressed" || type == "mouseReleased" ? 1 : 0,
            ["pointerType"] = "mouse",
        };
        if (type == "mouseWheel")
        {
            parameters["deltaX"] = dx;
            parameters["deltaY"] = dy;
        }
        string json = parameters.ToJsonString();
        // 串行投递：保持事件顺序
        remoteChain = remoteChain.ContinueWith(_ => Dispatch(json),
            TaskScheduler.FromCurrentSynchronizationContext()).Unwrap();
    }

    private async Task Dispatch(string json)
    {
        try
        {
            var core = Browser.IsDisposed ? null : Browser.CoreWebView2;
            if (core == null) return;
            await core.CallDevToolsProtocolMethodAsync("Input.dispatchMouseEvent", json);
            // The pause gives the page time to react before the next Draw recaptures it.
            await Task.Delay(120);
            snapshotAt = DateTime.MinValue;
            InvalidateVisual();
        }
        catch (Exception ex) when (ex is InvalidOperationException or ArgumentException or COMException or ObjectDisposedException)
        {
            log.Debug(ex, "WebView2 remote input failed");
        }
    }

    private async void Capture()
    {
        if (capturing || Browser.IsDisposed) return;
        var core = Browser.CoreWebView2;
        if (core == null) return;
        capturing = true;
        // Setting the time at the start also means a failed capture is retried only after another
        // second.
        snapshotAt = DateTime.UtcNow;   // 占位防抖：捕获期间的重绘不再起捕
        try
        {
            using var ms = new MemoryStream();
            await core.CapturePreviewAsync(CoreWebView2CapturePreviewImageFormat.Png, ms);
            ms.Position = 0;
            using var decoded = new Bitmap(ms);
            // The decoded bitmap stays tied to its stream, so a copy is kept and both the stream
            // and the decoded bitmap can be disposed.
            var fresh = new Bitmap(decoded);
            // The new snapshot is swapped in before the old one is disposed, so Draw never sees a
            // disposed bitmap.
            var old = snapshot;
            snapshot = fresh;
            old?.Dispose();
            InvalidateVisual();
        }
        catch (Exception ex) when (ex is InvalidOperationException or ArgumentException or COMException)
        {
            log.Debug(ex, "WebView2 snapshot failed");
        }
        finally
        {
            capturing = false;
        }
    }
}
