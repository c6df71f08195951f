/*
 * Keeps a click-through overlay strip showing flight readouts on the simulator's screen, and
 * serves the same readouts as JSON for a browser page. The 200 ms refresh timer rebuilds the model
 * and stores it as JSON in latestJson for ServeWebData, then calls Draw. The 10 s follow timer and
 * display changes call Place, which finds the simulator's screen and sizes the window. Apply opens
 * or closes the OverlayWindow from the subscription and the enabled setting. Draw does nothing
 * until Place has given lastBounds a width, skips unchanged frames by signature, and pushes a
 * rendered bitmap through UpdateLayeredWindow.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using quadaTro.Core;
using quadaTro.Core.Atc;
using quadaTro.Core.Auth;
using quadaTro.Core.Web;
using quadaTro.Core.State;
using quadaTro.Core.Settings;
using quadaTro.Core.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using Serilog;
using System.Text.Json.Nodes;

namespace quadaTro.Forms;

/// A translucent strip that follows the simulator window and shows the cockpit
/// readouts along its edges. The drawing is isolated in FlightInfoBarRenderer and
/// placement is pure screen geometry, so the skin can change without touching flight
/// logic and the readouts can render without the window.
public sealed class FlightInfoBar
{
    private static readonly ILogger log = Log.ForContext<FlightInfoBar>();
    private readonly UserSettings settings;
    private readonly FlightRuntimeStore runtime;
    private readonly FlightScoreStore scores;
    private OverlayWindow? window;
    /// <summary>
    /// One tick both refreshes the browser JSON and redraws the bar, about five times a second;
    /// Draw's signature check keeps most ticks cheap.
    /// </summary>
    private readonly Timer refresh = new() { Interval = 200 };
    /// <summary>
    /// The slow timer re-probes for the simulator window, so the bar moves when the simulator
    /// changes screens.
    /// </summary>
    private readonly Timer follow = new() { Interval = 10000 };
    /// <summary>
    /// Each assignment replaces the whole string, so a reader gets either the old or the new
    /// document, never a mix. Volatile makes the latest assignment visible to a reader on another
    /// thread. It starts as "{}" so a request before the first tick still gets valid JSON.
    /// </summary>
    private volatile string latestJson = "{}";
    /// <summary>
    /// Device name of the screen where the simulator was last found; kept when a probe finds
    /// nothing, so the bar stays where it was.
    /// </summary>
    private string? screenName;
    /// <summary>
    /// Reset on Close so a reopened window always draws its first frame.
    /// </summary>
    private string? lastSignature;
    /// <summary>
    /// Empty until Place runs, and Draw refuses to draw while its width is zero.
    /// </summary>
    private Rectangle lastBounds;

    [DllImport("user32.dll")]
    private static extern bool IsWindowVisible(nint hWnd);
    [DllImport("user32.dll")]
    private static extern bool SetWindowPos(nint hWnd, nint after, int x, int y, int cx, int cy, uint flags);
    [DllImport("user32.dll")]
    private static extern bool UpdateLayeredWindow(nint hwnd, nint hdcDst, ref POINT pptDst, ref SIZE psize, nint hdcSrc, ref POINT pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);
    [DllImport("user32.dll")]
    private static extern nint GetDC(nint hWnd);
    [DllImport("user32.dll")]
    private static extern int ReleaseDC(nint hWnd, nint hDC);
    [DllImport("gdi32.dll")]
    private static extern nint CreateCompatibleDC(nint hDC);
    [DllImport("gdi32.dll")]
    private static extern bool DeleteDC(nint hdc);
    [DllImport("gdi32.dll")]
    private static extern nint SelectObject(nint hDC, nint hObject);
    [DllImport("gdi32.dll")]
    private static extern bool DeleteObject(nint hObject);
    [DllImport("user32.dll")]
    private static extern nint MonitorFromPoint(POINT pt, uint flags);
    [DllImport("shcore.dll")]
    private static extern int GetDpiForMonitor(nint monitor, int type, out uint dpiX, out uint dpiY);

    /// <summary>
    /// Every handler is wired before the final Apply, so the first window opens with all events
    /// already connected.
    /// </summary>
    public FlightInfoBar(IServiceProvider services)
    {
        settings = services.GetRequiredService<SettingsStore>().Current;
        runtime = services.GetRequiredService<FlightRuntimeStore>();
        scores = services.GetRequiredService<FlightScoreStore>();
        refresh.Tick += (_, _) =>
        {
            UpdateWebData();
            Draw(false);
        };
        refresh.Start();

        // Web routes are mapped only when an IWebAccess service is registered; GetService returns
        // null otherwise and the bar runs without a browser view.
        if (services.GetService<IWebAccess>() is { } web)
        {
            web.Map(WebPath, ServeWeb);
            web.Map(WebPath + "/data", ServeWebData);
        }
        follow.Tick += (_, _) => Place(probe: true);
        settings.PropertyChanged += OnSettingsChanged;
        // Apply is posted to the UI thread because it creates and closes a Form.
        License.Changed += _ => UiThread.Post(Apply);
        SystemEvents.DisplaySettingsChanged += (_, _) => Place(probe: false);
        Application.ApplicationExit += (_, _) => Close();
        Apply();
    }

    /// <summary>
    /// Width and scale change geometry, so Place runs without probing and reuses the known screen.
    /// Opacity and layout change only pixels, so the frame is redrawn unconditionally. Other
    /// properties are ignored.
    /// </summary>
    private void OnSettingsChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(UserSettings.FlightInfoBarEnabled):
                Apply();
                break;
            case nameof(UserSettings.FlightInfoBarWidth):
            case nameof(UserSettings.FlightInfoBarScale):
                Place(probe: false);
                break;
            case nameof(UserSettings.FlightInfoBarOpacity):
            case nameof(UserSettings.FlightInfoBarLayout):
                Draw(true);
                break;
        }
    }

    private void Apply()
    {
        // Calling Apply when nothing changed does nothing: a window is created only when missing
        // and closed only when present.
        var on = SubscriptionStatus.IsActive() && settings.FlightInfoBarEnabled;
        if (on && window == null)
        {
            window = new OverlayWindow();
            window.Show();
            // Placing right after Show gives lastBounds a size, and that first Place triggers the
            // first Draw.
            Place(probe: true);
            follow.Start();
            log.Information("Flight info bar opened");
        }
        else if (!on && window != null)
        {
            Close();
        }
    }

    private void Close()
    {
        // The follow timer is stopped even when no window exists, so repeated calls are harmless.
        follow.Stop();
        if (window == null)
        {
            return;
        }
        window.Close();
        window.Dispose();
        window = null;
        lastSignature = null;
        // Clearing lastBounds makes the next Place on a new window see a change and set its
        // Bounds.
        lastBounds = Rectangle.Empty;
        log.Information("Flight info bar closed");
    }

    /// <summary>
    /// Width is the larger of 240 DPI-scaled pixels and a percentage of the working area. At 96
    /// DPI, a 1920-wide area and width 50 give max(240, 960) = 960, centred at area.X + 480. Height
    /// is 88 scaled by DPI and the scale setting; at 120 DPI and scale 100 it is 110.
    /// </summary>
    private void Place(bool probe)
    {
        if (window == null)
        {
            return;
        }
        if (probe)
        {
            var sim = FindSimScreen();
            if (sim != null)
            {
                screenName = sim.DeviceName;
            }
        }
        // Falls back to the primary screen when no simulator was ever found or its screen has
        // since disappeared.
        var screen = Screen.AllScreens.FirstOrDefault(s => s.DeviceName == screenName) ?? Screen.PrimaryScreen!;
        var area = screen.WorkingArea;
        var dpi = DpiScale(screen);
        var width = Math.Max((int)(240 * dpi), (int)Math.Round(area.Width * settings.FlightInfoBarWidth / 100.0));
        var height = (int)Math.Round(88 * dpi * settings.FlightInfoBarScale / 100.0);
        var bounds = new Rectangle(area.X + (area.Width - width) / 2, area.Y, width, height);
        // Topmost is reasserted before the equality check, so each follow tick re-raises the bar
        // even when the bounds are unchanged.
        window.KeepOnTop();
        if (bounds == lastBounds)
        {
            return;
        }
        lastBounds = bounds;
        window.Bounds = bounds;
        Draw(true);
    }

    /// The simulator window, on whichever screen it lives. null when it is not open.
    private static Screen? FindSimScreen()
    {
        // Names are tried in SimProcesses order, and the first process with a visible main window
        // wins. A name whose lookup throws is skipped. The finally block disposes every process
        // for that name, including on the early return.
        foreach (var name in SimProcesses)
        {
            Process[] processes;
            try
            {
                processes = Process.GetProcessesByName(name);
            }
            catch (Exception)
            {
                continue;
            }
            try
            {
                foreach (var process in processes)
                {
                    var handle = process.MainWindowHandle;
                    if (handle != IntPtr.Zero && IsWindowVisible(handle))
                    {
                        return Screen.FromHandle(handle);
                    }
                }
            }
            finally
            {
                foreach (var process in processes)
                {
                    process.Dispose();
                }
            }
        }
        return null;
    }

    private static float DpiScale(Screen screen)
    {
        try
        {
            // One pixel inside the top-left corner, so the point belongs to this screen. Flag 2
            // picks the nearest monitor, and type 0 asks for the effective DPI.
            var point = new POINT { X = screen.Bounds.Left + 1, Y = screen.Bounds.Top + 1 };
            if (GetDpiForMonitor(MonitorFromPoint(point, 2), 0, out var dpiX, out _) == 0 && dpiX > 0)
            {
                // 96 DPI is scale 1, so 144 DPI gives 1.5.
                return dpiX / 96f;
            }
        }
        catch (Exception)
        {
        }
        // Any error code, zero DPI or exception from the native calls falls back to unscaled.
        return 1;
    }

    /// <summary>
    /// Base route for the HTML page; the data route is this path plus "/data".
    /// </summary>
    public static string WebPath => "/flight-info-bar";

    /// The browser view model, built on a timer so page reloads do not disturb flight logic.
    private void UpdateWebData()
    {
        var model = BuildModel();
        static JsonArray Cells(IEnumerable<FlightInfoBarCell> cells)
        {
            var result = new JsonArray();
            foreach (var cell in cells)
            {
                result.Add(new JsonObject
                {
                    ["label"] = cell.Label,
                    ["value"] = cell.Value,
                    ["unit"] = cell.Unit,
                    ["text"] = cell.IsText,
                });
            }
            return result;
        }

        var root = new JsonObject();
        // Sent as a fraction, so setting 125 becomes 1.25.
        root["scale"] = settings.FlightInfoBarScale / 100.0;
        root["aircraftCode"] = string.IsNullOrEmpty(model.AircraftCode) ? "--" : model.AircraftCode;
        root["departure"] = string.IsNullOrEmpty(model.Departure) ? "--" : model.Departure;
        root["arrival"] = string.IsNullOrEmpty(model.Arrival) ? "--" : model.Arrival;
        // Progress is left out of the JSON entirely when unknown, rather than sent as null.
        if (model.Progress is { } p)
        {
            root["progress"] = Math.Round(p, 4);
        }
        root["left"] = Cells(model.Left);
        root["right"] = Cells(model.Right);
        latestJson = root.ToJsonString();
    }

    /// <summary>
    /// The page is read from disk on each request. Without a subscription the response is 403, and
    /// when the file is absent it is 500.
    /// </summary>
    private static void ServeWeb(HttpConnection c)
    {
        if (!SubscriptionStatus.IsActive())
        {
            c.Respond(HttpResponse.Text("subscription required", "text/plain; charset=utf-8", 403));
            return;
        }
        var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web", "infobar", "index.html");
        if (!File.Exists(path))
        {
            c.Respond(HttpResponse.Text("flight info bar page is missing", "text/plain; charset=utf-8", 500));
            return;
        }
        c.Respond(new HttpResponse(200, "text/html; charset=utf-8", File.ReadAllBytes(path)));
    }

    private void ServeWebData(HttpConnection c)
    {
        if (!SubscriptionStatus.IsActive())
        {
            c.Respond(HttpResponse.Text("subscription required", "text/plain; charset=utf-8", 403));
            return;
        }
        // Returns the cached string rather than building a model, so request rate never touches
        // the runtime store.
        c.Respond(HttpResponse.Text(latestJson, "application/json; charset=utf-8", 200));
    }

    private void Draw(bool force)
    {
        if (window == null || lastBounds.Width <= 0)
        {
            return;
        }
        var model = BuildModel();
        // Bounds and opacity are part of the signature, so a move or fade redraws even when the
        // readouts are unchanged.
        var signature = $"{model.Signature}|{lastBounds}|{settings.FlightInfoBarOpacity}";
        if (!force && signature == lastSignature)
        {
            return;
        }
        lastSignature = signature;
        // Screen DPI times the scale setting, for example 1.5 × 125 / 100 = 1.875.
        var scale = DpiScale(Screen.FromRectangle(lastBounds)) * settings.FlightInfoBarScale / 100f;
        using var bitmap = FlightInfoBarRenderer.Render(lastBounds.Size, scale, model);
        // Opacity is clamped to 30..100 and then mapped to 0..255. A setting of 50 gives
        // Math.Round(127.5) = 128, and a setting of 20 clamps to 30, giving 76.
        window.SetBitmap(bitmap, (byte)Math.Round(255.0 * Math.Max(30, Math.Min(100, settings.FlightInfoBarOpacity)) / 100.0));
    }

    private FlightInfoBarModel BuildModel()
    {
        // A missing readout set becomes FlightReadouts.Empty, so the cells format as dashes
        // instead of failing.
        var r = runtime.Readouts ?? FlightReadouts.Empty;
        var layout = FlightInfoBarLayout.Parse(settings.FlightInfoBarLayout);
        FlightInfoBarCell Cell(string key)
        {
            // Label, unit and text flag come from the catalog entry; only the value comes from the
            // readouts.
            var item = FlightInfoBarLayout.Catalog.First(i => i.Key == key);
            var value = Value(key, r);
            return new FlightInfoBarCell(item.Label, value, item.Unit, item.IsText);
        }
        return new FlightInfoBarModel
        {
            AircraftCode = runtime.AircraftCode,
            Departure = r.Departure,
            Arrival = r.Arrival,
            Progress = r.Connected ? r.Progress : null,
            Left = layout.Left.Select(Cell).ToList(),
            Right = layout.Right.Select(Cell).ToList(),
        };
    }

    /// Plain text value for one item, "--" when nothing sensible can be shown.
    private string Value(string key, FlightReadouts r)
    {
        // The flight number is known from the plan, so it can show
        // before the sim connects.
        if (!r.Connected && key != "flightno")
        {
            return "--";
        }
        return key switch
        {
            "gs" => N(r.GroundSpeed),
            "hdg" => r.Heading is { } h ? h.ToString("0", Inv) : "--",
            "alt" => N(r.Altitude),
            "ias" => N(r.IndicatedAirspeed),
            "vs" => N(r.VerticalSpeed),
            "tas" => N(r.TrueAirspeed),
            "eta" => r.EteSeconds is > 0 && r.LocalTimeSeconds is { } now ? Clock((now + r.EteSeconds.Value) % 86400.0) : "--",
            "agl" => N(r.Agl),
            "pitch" => D(r.Pitch),
            "bank" => D(r.Bank),
            "slip" => D(r.Sideslip),
            "com1" => C(),
            "squawk" => r.Squawk is >= 0 and <= 7777 ? r.Squawk.Value.ToString("0000", Inv) : "--",
            "gforce" => r.GForce is { } g ? g.ToString("0.##", Inv) : "--",
            "ftime" => (scores.Score?.AirTimeSeconds ?? 0) is { } t && t > 0 ? Clock(t) : "--",
            "remain" => r.EteSeconds is > 0 ? Clock(r.EteSeconds.Value) : "--",
            "phase" => runtime.CurrentPhase is var p && p >= 0 && p < PhaseNames.Length ? PhaseNames[p] : "--",
            "flightno" => string.IsNullOrEmpty(r.FlightNumber) ? "--" : r.FlightNumber,
            _ => "--",
        };

        // Nearest whole unit, grouped for 10000+ altitude read at a glance.
        string N(double? v) => v is { } x ? Math.Round(x).ToString("#,0", Inv) : "--";
        // One decimal place, for attitude angles.
        string D(double? v) => v is { } x ? x.ToString("0.0", Inv) : "--";
        // The dash keeps the cell's width while not tuned, rather than vanishing.
        string C()
        {
            // A tuned station name from an open ATC session takes precedence over the raw
            // frequency. Otherwise 118.5 shows as "COM1 118.500".
            var com = AtcComms.Current;
            if (com.SessionOpen && com.Radio.Tuned && com.Radio.Station.Length > 0)
            {
                return com.Radio.Station;
            }
            return r.Com1Mhz is { } mhz ? $"COM1 {mhz.ToString("0.000", Inv)}" : "COM1 ---.---";
        }
    }

    /// <summary>
    /// Seconds are floored to whole minutes and shown as hours:minutes, with hours not wrapped at
    /// 24. For example, 5400 s shows as "01:30" and 100000 s as "27:46".
    /// </summary>
    private static string Clock(double seconds)
    {
        var minutes = (int)Math.Floor(seconds / 60);
        return (minutes / 60).ToString("00", Inv) + ":" + (minutes % 60).ToString("00", Inv);
    }

    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    private static readonly string[] PhaseNames =
    {
        "READY", "TAXI OUT", "TAKEOFF", "CLIMB", "CRUISE", "DESCENT", "APPROACH", "LANDING", "TAXI IN", "PARKED"
    };
    /// <summary>
    /// The 2024 process name is tried first, so it wins when both are running.
    /// </summary>
    private static readonly string[] SimProcesses = ["FlightSimulator2024", "FlightSimulator"];

    /// <summary>The bar window: click-through, non-activating, topmost, per-pixel alpha.
    /// A layered window is the only window type that composites over another window
    /// with a real transparent surround, so nothing needs a painted backdrop.</summary>
    private sealed class OverlayWindow : Form
    {
        private const int WS_EX_LAYERED = 0x00080000;
        private const int WS_EX_TRANSPARENT = 0x00000020;
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_NOACTIVATE = 0x08000000;
        private const int WS_EX_TOPMOST = 0x00000008;

        public OverlayWindow()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "quadaTro Flight Info Bar";
        }

        protected override bool ShowWithoutActivation => true;

        protected override CreateParams CreateParams
        {
            get
            {
                var p = base.CreateParams;
                // The layered style enables UpdateLayeredWindow with per-pixel alpha, and the
                // transparent style lets mouse input fall through to the simulator. The
                // tool-window style keeps the bar out of Alt+Tab, and no-activate keeps it from
                // taking focus.
                p.ExStyle |= WS_EX_LAYERED | WS_EX_TRANSPARENT | WS_EX_TOOLWINDOW
                    | WS_EX_NOACTIVATE | WS_EX_TOPMOST;
                return p;
            }
        }

        public void KeepOnTop()
        {
            if (IsHandleCreated)
            {
                // -1 is HWND_TOPMOST, and the flags are SWP_NOACTIVATE, SWP_NOMOVE and SWP_NOSIZE,
                // so only the z-order changes. The handle check avoids forcing handle creation.
                SetWindowPos(Handle, -1, 0, 0, 0, 0, 0x0010 | 0x0002 | 0x0001);
            }
        }

        public void SetBitmap(Bitmap bitmap, byte opacity)
        {
            if (!IsHandleCreated)
            {
                return;
            }
            var screenDc = GetDC(IntPtr.Zero);
            var memory = CreateCompatibleDC(screenDc);
            var hBitmap = IntPtr.Zero;
            var previous = IntPtr.Zero;
            try
            {
                // The bitmap is selected into a memory DC as the source surface. Flag 2
                // (ULW_ALPHA) with AlphaFormat 1 (AC_SRC_ALPHA) blends using each pixel's alpha
                // multiplied by SourceConstantAlpha. The destination comes from Left and Top,
                // which is why Place sets Bounds before calling Draw.
                hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
                previous = SelectObject(memory, hBitmap);
                var size = new SIZE { cx = bitmap.Width, cy = bitmap.Height };
                var source = new POINT();
                var position = new POINT { X = Left, Y = Top };
                var blend = new BLENDFUNCTION
                {
                    BlendOp = 0,
                    BlendFlags = 0,
                    SourceConstantAlpha = opacity,
                    AlphaFormat = 1,
                };
                UpdateLayeredWindow(Handle, screenDc, ref position, ref size, memory, ref source, 0, ref blend, 2);
            }
            finally
            {
                ReleaseDC(IntPtr.Zero, screenDc);
                if (hBitmap != IntPtr.Zero)
                {
                    // The previous object is restored before the bitmap is deleted, because GDI
                    // objects must not be deleted while selected into a DC.
                    SelectObject(memory, previous);
                    DeleteObject(hBitmap);
                }
                DeleteDC(memory);
            }
        }
    }

    /// <summary>
    /// Pack = 1 matches the native four-byte layout of this structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct BLENDFUNCTION
    {
        public byte BlendOp;
        public byte BlendFlags;
        public byte SourceConstantAlpha;
        public byte AlphaFormat;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct POINT
    {
        public int X;
        public int Y;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct SIZE
    {
        public int cx;
        public int cy;
    }
}

/// One readout cell, already formatted for display.
public sealed class FlightInfoBarCell
{
    /// <summary>
    /// Null label or unit becomes empty, and an empty value becomes "--", so the renderer never has
    /// to handle nulls.
    /// </summary>
    public FlightInfoBarCell(string label, string value, string unit, bool isText)
    {
        Label = label ?? "";
        Value = string.IsNullOrEmpty(value) ? "--" : value;
        Unit = unit ?? "";
        IsText = isText;
    }

    public string Label { get; }
    public string Value { get; }
    public string Unit { get; }
    /// True when the value is text, not a number.
    public bool IsText { get; }
}

/// Everything one frame of the bar shows. Pure data so the renderer can be measured
/// and visually checked without a simulator running.
public sealed class FlightInfoBarModel
{
    /// 0..1 along the planned route, null when it is unknown.
    public double? Progress { get; set; }
    /// <summary>
    /// Default empty lists let Signature and the renderer enumerate without null checks.
    /// </summary>
    public IReadOnlyList<FlightInfoBarCell> Left { get; set; } = new FlightInfoBarCell[0];
    public IReadOnlyList<FlightInfoBarCell> Right { get; set; } = new FlightInfoBarCell[0];
    /// Aircraft type code, empty while unknown.
    public string AircraftCode { get; set; } = "";
    /// Airport codes, empty while unknown.
    public string Departure { get; set; } = "";
    public string Arrival { get; set; } = "";

    /// Stable across frames that show the same values, so the bar can skip redrawing.
    public string Signature =>
        $"{AircraftCode}|{Departure}|{Arrival}|{(Progress is { } p ? Math.Round(p, 3).ToString() : "")}|"
        + string.Join(";", Left.Concat(Right).Select(c => $"{c.Label}={c.Value}"));
}
