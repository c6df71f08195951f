/*
 * Shows a loaded flight recording's telemetry in its own tool window, as stacked line charts with
 * an event list below them. A store property change or ApplyArgs calls Reload, which fetches the
 * telemetry asynchronously and hands the newest result to Show. Show turns each series into
 * downsampled points. The store's frame index drives one shared cursor across every chart.
 * Clicking a chart maps the x value back to a frame and sends seeks that are merged while one is
 * in flight. The same unit factor scales x when points are built, when the cursor is placed and
 * when a click is mapped back to a frame.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.DependencyInjection;
using quadaTro.Controls;
using quadaTro.Core;
using quadaTro.Core.I18n;
using quadaTro.Core.Replay;
using quadaTro.Functions.Replay;

namespace quadaTro.Forms.Pages.Flight;

/// <summary>
/// 飞行记录遥测——飞行剖面、空速、垂直速度、姿态、航向、过载与引擎推力。独立窗口，
/// 随记录加载刷新；图表与播放的当前帧连动，也可点击图表定位；支持点击穿透。
/// </summary>
[Window(Key)]
public sealed class ReplayTelemetryWindow : ToolWindow, IWindowArgs
{
    public const string Key = "replay-telemetry";

    /// <summary>每条线最多抽取的点数，长记录因此依然顺滑。</summary>
    private const int MaxPoints = 1500;

    /// <summary>
    /// Localisation keys for the x-axis title; Show picks minutes for recordings longer than 600
    /// seconds and seconds otherwise.
    /// </summary>
    private const string secondsX = "flight.replay.telSeconds";
    private const string minutesX = "flight.timeMinutes";

    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>引擎推力线的固定配色。</summary>
    private static readonly Color[] EngineColors =
    {
        Color.FromArgb(96, 165, 250),
        Color.FromArgb(52, 211, 153),
        Color.FromArgb(251, 191, 36),
        Color.FromArgb(251, 113, 133)
    };

    private readonly ReplayStore store;
    private readonly ReplayFunctions functions;

    protected override bool SupportsClickThrough => true;

    private readonly SkLabel file;
    private readonly SkLabel events;
    private readonly SkLineChart altitude;
    private readonly SkLineChart speed;
    private readonly SkLineChart vs;
    private readonly SkLineChart attitude;
    private readonly SkLineChart heading;
    private readonly SkLineChart g;
    private readonly SkLineChart engines;
    private readonly SkLineSeries altSeries, altSmooth, altGround;
    private readonly SkLineSeries tas, gs;
    private readonly SkLineSeries vsSeries;
    private readonly SkLineSeries pitch, bank, hdg, gSeries;
    private readonly SkLineSeries[] engineSeries;
    private readonly SkPanel enginePanel;

    /// <summary>
    /// Ticket counter that every Reload increments, so only the result of the newest Reload reaches
    /// the charts.
    /// </summary>
    private int request;
    /// <summary>
    /// True while the Seek loop is awaiting a call, so later Seek calls only update pendingSeek.
    /// </summary>
    private bool seeking;
    /// <summary>
    /// Last telemetry passed to Show; Points, UpdateCursor and SeekTo all read its time array and
    /// duration.
    /// </summary>
    private ReplayTelemetry data = ReplayTelemetry.Empty;

    /// <summary>横轴已缩放为分钟时的因子，否则为 1（秒）。</summary>
    private float unit = 1f;

    /// <summary>待发送的定位帧，-1 表示没有。</summary>
    private int pendingSeek = -1;

    public ReplayTelemetryWindow(ReplayStore store, ReplayFunctions functions)
    {
        this.store = store;
        this.functions = functions;

        LockedTitle = "quadaTro Replay Telemetry";
        TitleKey = "flight.replay.telemetry";
        TitleBarStyle = TitleBarStyle.Fixed;
        SetDesignSize(860, 780);

        file = new SkLabel { FontPx = 10 };
        var refresh = Ui.Button("flight.replay.telemetryReload", "RefreshOutline");
        refresh.Click += (s, e) => Reload();
        var header = new Flex { Horizontal = true, Gap = 6f };
        header.Add(file, FlexSize.Fill(1f)).Add(refresh, FlexSize.Content);

        altSeries = new SkLineSeries("flight.replay.telAltitude", Color.FromArgb(96, 165, 250));
        altSmooth = new SkLineSeries("flight.replay.telSmooth", Color.FromArgb(167, 139, 250));
        altGround = new SkLineSeries("flight.replay.telGround", Color.FromArgb(161, 98, 7));
        altitude = Chart("flight.replay.telFeet", 100f, 5);
        altitude.SetSeries(altSeries, altSmooth, altGround);

        tas = new SkLineSeries(UiText.Raw("TAS"), Color.FromArgb(251, 113, 133));
        gs = new SkLineSeries(UiText.Raw("GS"), Color.FromArgb(52, 211, 153));
        speed = Chart("flight.speedKnots", 10f, 3);
        speed.SetSeries(tas, gs);

        vsSeries = new SkLineSeries("verticalSpeed", Color.FromArgb(96, 165, 250));
        vs = Chart("flight.replay.telFpm", 100f, 5);
        vs.AllowNegative = true;
        vs.SetSeries(vsSeries);

        pitch = new SkLineSeries("pitch", Color.FromArgb(52, 211, 153));
        bank = new SkLineSeries("bank", Color.FromArgb(251, 191, 36));
        attitude = Chart("flight.replay.telDegrees", 5f, 3);
        attitude.AllowNegative = true;
        attitude.SetSeries(pitch, bank);

        hdg = new SkLineSeries("heading", Color.FromArgb(167, 139, 250));
        heading = Chart("flight.replay.telDegrees", 30f, 3);
        heading.SetSeries(hdg);

        gSeries = new SkLineSeries(UiText.Raw("G"), Color.FromArgb(251, 113, 133));
        g = Chart(UiText.Raw("G"), 0.5f, 3);
        g.AllowNegative = true;
        g.YLabelFormat = "0.0";
        g.SetSeries(gSeries);

        engineSeries = Enumerable.Range(0, 4).Select(i => new SkLineSeries(
            UiText.Raw(Tr.T("flight.replay.telEngine") + " " + (i + 1).ToString(Inv)), EngineColors[i])).ToArray();
        engines = Chart(UiText.Raw("%"), 10f, 3);
        engines.SetSeries(engineSeries);

        events = new SkLabel { FontPx = 10f, Wrap = true };
        enginePanel = new SkPanel { Title = "flight.replay.telEngines", Content = engines };

        var body = new ScrollStack { Gap = 4f };
        body.Add(new SkPanel { Title = "altitude", Content = altitude }, FlexSize.Px(230))
            .Add(new SkPanel { Title = "flight.replay.telSpeed", Content = speed }, FlexSize.Px(200))
            .Add(new SkPanel { Title = "verticalSpeed", Content = vs }, FlexSize.Px(200))
            .Add(new SkPanel { Title = "flight.replay.telAttitude", Content = attitude }, FlexSize.Px(200))
            .Add(new SkPanel { Title = "heading", Content = heading }, FlexSize.Px(180))
            .Add(new SkPanel { Title = "flight.replay.telG", Content = g }, FlexSize.Px(180))
            .Add(enginePanel, FlexSize.Px(180))
            .Add(new SkPanel { Title = "flight.replay.telEvents", Content = events }, FlexSize.Content);

        var root = new Flex { Gap = 4f };
        root.Add(header, FlexSize.Px(27)).Add(body, FlexSize.Fill(1f));
        Body.Add(root, FlexSize.Fill(1f));

        // Store changes drive reloads and cursor moves; Dispose removes this handler again.
        store.PropertyChanged += OnStoreChanged;
    }

    private SkLineChart Chart(UiText yTitle, float yTick, int yDigits)
    {
        // Shared chart defaults: the empty y range spans five ticks, e.g. 100 × 5 = 500 ft for
        // altitude, and Show replaces the x title and tick interval.
        var c = new SkLineChart
        {
            YTitle = yTitle,
            XTitle = secondsX,
            YTickInterval = yTick,
            YLabelDigits = yDigits,
            DefaultYMax = yTick * 5f,
            XTickInterval = 1f,
            MinXSpan = 1f
        };
        // Every chart is wired to SeekTo, so a click on any of them moves playback.
        c.Seek += SeekTo;
        return c;
    }

    public void ApplyArgs(object args) => Reload();

    private void OnStoreChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (IsDisposed) return;
        // A new file or frame count needs fresh telemetry, while a frame index change only moves
        // the cursor.
        if (e.PropertyName is "LoadedFile" or "FrameCount")
            Reload();
        else if (e.PropertyName == nameof(ReplayStore.FrameIndex))
            UpdateCursor();
    }

    private async void Reload()
    {
        // If Reload runs twice before the first fetch returns, the first holds ticket 1 while
        // request is already 2, so its result is dropped.
        int ticket = ++request;
        file.Text = UiText.Raw(store.LoadedFile.Length > 0 ? System.IO.Path.GetFileName(store.LoadedFile) : Tr.T("flight.replay.telNothing"));
        ReplayTelemetry t;
        // A failed fetch is treated as an empty recording, so the charts are cleared rather than
        // left showing the previous file.
        try { t = await functions.GetTelemetry(); }
        catch (Exception) { t = ReplayTelemetry.Empty; }
        // Drops results that a newer Reload has superseded, and results that arrive after the
        // window was closed.
        if (ticket != request || IsDisposed) return;
        Show(t ?? ReplayTelemetry.Empty);
    }

    private void Show(ReplayTelemetry t)
    {
        data = t;
        // A 900-second recording gives unit 60, a 15-minute axis and one-minute ticks, while
        // exactly 600 seconds stays in seconds with 5-second ticks; data and unit must be set
        // before the Points calls below.
        unit = t.DurationSeconds > 600 ? 60 : 1;
        UiText xTitle = unit > 1 ? minutesX : secondsX;
        var xTick = unit > 1 ? 1f : 5f;
        foreach (var c in Charts)
        {
            c.XTitle = xTitle;
            c.XTickInterval = xTick;
        }

        altSeries.Points = Points(t.AltitudeFt);
        altSmooth.Points = Points(t.AltitudeSmoothFt);
        altGround.Points = Points(t.GroundAltitudeFt);
        tas.Points = Points(t.TasKt);
        gs.Points = Points(t.GroundSpeedKt);
        vsSeries.Points = Points(t.VsFpm);
        pitch.Points = Points(t.Pitch);
        bank.Points = Points(t.Bank);
        hdg.Points = Points(t.Heading);
        gSeries.Points = Points(t.G);

        // 没有对应引擎的线（单引擎机型）不画图例也不画，整块推力栏随之隐藏。
        var live = new System.Collections.Generic.List<SkLineSeries>();
        // An engine series is kept only if some sample exceeds 0.01 in magnitude; missing or
        // all-zero engines still get their points replaced.
        for (int i = 0; i < engineSeries.Length; i++)
        {
            var v = t.Engines is not null && i < t.Engines.Length ? t.Engines[i] : null;
            engineSeries[i].Points = Points(v);
            if (v is not null && v.Any(x => Math.Abs(x) > 0.01)) live.Add(engineSeries[i]);
        }
        engines.SetSeries(live.ToArray());
        enginePanel.Visible = live.Count > 0;

        var sb = new StringBuilder();
        foreach (var ev in t.Events ?? Array.Empty<ReplayTelemetryEvent>())
        {
            if (sb.Length > 0) sb.Append('\n');
            // Negative event times are clamped to zero, and e.g. 3725.4 s is shown as 01:02:05.
            sb.Append(TimeSpan.FromSeconds(Math.Max(0, ev.T)).ToString("hh\\:mm\\:ss", Inv))
              .Append("   ").Append(ev.Label);
        }
        events.Text = UiText.Raw(sb.Length > 0 ? sb.ToString() : Tr.T("flight.replay.telNoEvents"));
        events.InvalidateMeasure();

        foreach (var c in Charts) c.Refresh();
        UpdateCursor();
    }

    /// <summary>
    /// A fresh array is built on each access and lists the engine chart even while its panel is
    /// hidden.
    /// </summary>
    private IEnumerable<SkLineChart> Charts => new[] { altitude, speed, vs, attitude, heading, g, engines };

    /// <summary>把序列连同时间轴一起抽成点，超过 MaxPoints 的记录按步距均匀间取。</summary>
    private IReadOnlyList<PointF> Points(double[]? values)
    {
        // Pairs values with data.T index by index, using the shorter length and dividing time by
        // unit so x matches the axis title.
        var x = data.T;
        if (values is null || x is null) return Array.Empty<PointF>();
        int n = Math.Min(values.Length, x.Length);
        if (n == 0) return Array.Empty<PointF>();

        // Integer division sets the stride: with 4000 samples the step is 2, which takes indices 0
        // to 3998, and index 3999 is appended by the end-point check below.
        int step = Math.Max(1, n / MaxPoints);
        var pts = new List<PointF>(n / step + 2);
        for (int i = 0; i < n; i += step)
            if (!double.IsNaN(values[i]) && !double.IsInfinity(values[i]))
                pts.Add(new PointF((float)(x[i] / unit), (float)values[i]));
        // 末点必取，否则图右端会截断。
        if ((n - 1) % step != 0 && !double.IsNaN(values[n - 1]))
            pts.Add(new PointF((float)(x[n - 1] / unit), (float)values[n - 1]));
        return pts;
    }

    private void UpdateCursor()
    {
        int count = store.FrameCount;
        // With 101 frames, frame 50, a 1200-second duration and unit 60, the cursor sits at 50/100
        // × 1200 / 60 = 10 minutes; NaN is used when there is fewer than two frames or no
        // duration.
        float xv = count > 1 && data.DurationSeconds > 0
            ? (float)(store.FrameIndex / (double)(count - 1) * data.DurationSeconds / unit) : float.NaN;
        foreach (var c in Charts) c.CursorX = xv;
    }

    /// <summary>点击图表把回放跳到对应时刻；无记录、未连接或正在录制时都不动。</summary>
    private void SeekTo(float xValue)
    {
        int count = store.FrameCount;
        // The same frame-count and duration guard as UpdateCursor, plus the store must be
        // connected and not recording.
        if (count < 2 || data.DurationSeconds <= 0 || !store.Connected || store.Recording) return;
        // Inverse of UpdateCursor, clamped to the recording: 10 minutes with unit 60 over 1200
        // seconds gives 0.5, so with 101 frames the target is frame round(0.5 × 100) = 50.
        double at = Math.Max(0d, Math.Min(1d, xValue * unit / data.DurationSeconds));
        // The click handler does not wait; Seek itself merges rapid clicks.
        _ = Seek((int)Math.Round(at * (count - 1)));
    }

    /// <summary>
    /// 连续定位的合并：调用进行中只记下最近请求的帧，
    /// 已发出的调用返回后再送出最近的一次，中间的请求作废；失败时不再继续。
    /// </summary>
    private async Task Seek(int frame)
    {
        // Only the latest requested frame is kept; earlier unsent values are overwritten.
        pendingSeek = frame;
        // A running loop will pick up the new pendingSeek after its current await, so a second
        // loop is not started.
        if (seeking) return;
        seeking = true;
        try
        {
            // Each pass sends the newest frame and clears the slot, and the loop repeats only if
            // another request arrived during the await.
            while (pendingSeek >= 0)
            {
                int f = pendingSeek;
                pendingSeek = -1;
                if (await functions.Seek(f) != ReplayResult.Ok)
                    pendingSeek = -1; // 失败重试无意义，停在最近一次成功的帧上
            }
        }
        finally { seeking = false; }
    }

    protected override void Dispose(bool disposing)
    {
        // Detaches from the store so store events no longer reach this window once it is disposed.
        if (disposing) store.PropertyChanged -= OnStoreChanged;
        base.Dispose(disposing);
    }
}
