/*
 * Runs a floating, top-most window that shows one chart. ApplyArgs takes an Args value, sets the
 * day or night scheme and the title, places the window on the first chart only, clears the viewer
 * and starts LoadImage. LoadImage fetches the preferred scheme's image and falls back to the other
 * scheme. A request counter makes it drop results that a newer load has overtaken. The size
 * buttons rescale the window while keeping the chart's aspect ratio. A 500 ms timer repaints the
 * viewer while the chart has a planview, so the aircraft marker keeps updating.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Airport;
using quadaTro.Core.I18n;
using quadaTro.Core.Sim;
using quadaTro.Functions.Airport;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace quadaTro.Forms.Pages.Airport;

[Window(Key)]
public sealed class ChartPipWindow : ToolWindow, IWindowArgs {
    public const string Key = "chart-pip";

    /// <summary>
    /// This is in logical units and goes through SkDpi.Px before use.
    /// </summary>
    private const float Chrome = 70; // title bar + top strip + outer body margins

    private readonly AirportFunctions functions;
    private readonly ChartViewer viewer;
    private readonly SkTabStrip dayNight;
    private readonly System.Windows.Forms.Timer markerTimer = new() { Interval = 500 };
    private Args? args;
    private bool night;
    /// <summary>
    /// Only the first chart places the window; later charts reuse wherever it is now.
    /// </summary>
    private bool placed;
    /// <summary>
    /// Each LoadImage increments this. A load whose ticket no longer matches has been overtaken and
    /// is dropped.
    /// </summary>
    private int request;

    public ChartPipWindow(AirportFunctions functions, ISimHost host) {
        this.functions = functions;
        LockedTitle = "quadaTro Chart";
        TitleBarStyle = TitleBarStyle.Fixed;
        TopMost = true;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.Manual;
        MinimumSize = new Size(SkDpi.Px(this, 240), SkDpi.Px(this, 220));

        var aircraft = new ChartAircraftSource(host);
        // The viewer calls the source's Current on every repaint, so the marker follows the live
        // aircraft.
        viewer = new ChartViewer { Aircraft = aircraft.Current };

        dayNight = new SkTabStrip { Style = SkStripStyle.Segmented, FontPx = 9, Pad = 2, Gap = 2 };
        dayNight.SetItems(new UiText[] { "airport.chart.day", "airport.chart.night" });
        // Tab index 1 means night, and each switch reloads the image for the new scheme.
        dayNight.SelectedChanged += (_, i) => { night = i == 1; LoadImage(); };

        var smaller = Ui.IconButton("RemoveOutline", "airport.chart.smaller");
        var larger = Ui.IconButton("AddOutline", "airport.chart.larger");
        // The shrink factor is the inverse of the grow factor, so pressing smaller then larger
        // returns to about the same size, give or take rounding.
        smaller.Click += (_, _) => ScaleWindow(1 / 1.2);
        larger.Click += (_, _) => ScaleWindow(1.2);

        // One control-strip row: segmented day/night on the leading edge,
        // window-size arrows on the trailing edge.
        var strip = new Flex { Horizontal = true, Gap = 4 };
        strip.Add(dayNight, FlexSize.Content, 20);
        // This empty filler pushes the size buttons to the trailing edge.
        strip.Add(new Flex(), FlexSize.Fill(), 0);
        strip.Add(smaller, FlexSize.Px(20), 20);
        strip.Add(larger, FlexSize.Px(20), 20);

        var shell = new Flex { Gap = 4 };
        shell.Add(strip, FlexSize.Px(22), 0);
        shell.Add(viewer, FlexSize.Fill());
        Body.Add(shell, FlexSize.Fill());

        markerTimer.Tick += (_, _) => {
            // Charts without a planview draw no marker, so they are not repainted.
            if (viewer.Chart?.Planview is not null) viewer.InvalidateVisual();
        };
        markerTimer.Start();
    }

    protected override bool SupportsClickThrough => true;

    /// <summary>Opens one chart: day/night per settings, window sized to the
    /// parent and the chart's own aspect, image loaded or the native shell
    /// opened.</summary>
    public void ApplyArgs(object? value) {
        var next = value as Args;
        args = next;
        // args is replaced even when the value is not an Args with a chart. Later day or night
        // switches then load nothing, and the viewer keeps what it shows.
        if (next?.Chart is null) return;

        night = next.Night;
        dayNight.SelectedIndex = night ? 1 : 0;
        var chart = next.Chart;
        // For example, "XXXX", "10-1" and "ILS" give "XXXX  ·  10-1  ILS"; an empty index number
        // gives "XXXX  ·  ILS".
        DisplayTitle = next.Icao + "  ·  "
            + (chart.IndexNumber.Length > 0 ? chart.IndexNumber + "  " : "") + chart.Title;
        if (!placed) Place();

        // Clearing first drops the previous chart's bitmap and view, so the loading message is
        // actually visible.
        viewer.Clear();
        LoadImage();
    }

    private async void LoadImage() {
        var current = args;
        if (current is null) return;
        var ticket = ++request;
        // The viewer draws this message only when it has no image, so during a day or night switch
        // the old image stays visible until the new one arrives.
        viewer.Message = UiText.Raw(Tr.T("airport.chart.loading"));

        var chart = current.Chart;
        var preferred = night ? chart.ImageNight : chart.ImageDay;
        var fallback = night ? chart.ImageDay : chart.ImageNight;
        var (png, status) = await functions.ChartImageAsync(current.Icao, preferred);
        // Anticipatory fallback: a chart whose scope has no image for one
        // scheme serves the other.
        if (png is null && status != ChartListStatus.Limit
            && fallback.Length > 0 && fallback != preferred)
            (png, status) = await functions.ChartImageAsync(current.Icao, fallback);
        // Stops here if a newer load started during either await, or if the window closed
        // meanwhile.
        if (ticket != request || IsDisposed) return;

        // When the image is for the same chart id and has the same size, ChartViewer keeps the
        // current pan and zoom.
        viewer.Show(chart, png);
        // HasImage is false when no PNG arrived or it failed to decode. The limit status picks its
        // own message.
        if (!viewer.HasImage)
            viewer.Message = UiText.Raw(Tr.T(status == ChartListStatus.Limit
                ? "airport.chart.limit" : "airport.chart.imageFailed"));
    }

    /// <summary>The chart's own width:height; the body ratio when unknown.</summary>
    private double Aspect {
        get {
            var chart = args?.Chart;
            // For example, 1000 × 500 gives 2.0, while 1000 × 4000 gives 0.25, which is raised to
            // 0.35.
            var ratio = chart is not null && chart.Width > 0 && chart.Height > 0
                ? (double)chart.Width / chart.Height
                : 0.7072135785007072;
            // Extreme full-airport panels would open a degenerate window.
            return Math.Max(0.35, Math.Min(2.4, ratio));
        }
    }

    /// <summary>First show: overlap the parent row when a valid anchor was
    /// captured, otherwise centre on the primary screen at half its
    /// height.</summary>
    private void Place() {
        placed = true;
        // ApplyArgs calls Place only after it has stored args with a chart, so the value is set
        // here.
        var anchor = args!.Anchor;
        // An anchor with width picks the screen it is on; otherwise the primary screen is used.
        var area = Screen.FromRectangle(anchor.Width > 0 ? anchor : Screen.PrimaryScreen!.Bounds).WorkingArea;
        var chrome = SkDpi.Px(this, Chrome);
        // For example, a 1040-high working area gives 520. At 100% scale the client height is then
        // 450, and the width is 450 × Aspect.
        var height = Math.Max(SkDpi.Px(this, 260), area.Height / 2);
        var width = (int)Math.Round((height - chrome) * Aspect);
        // Each coordinate of the anchor is used only when its size is non-zero, and Fit then pulls
        // the result into the working area.
        Bounds = Fit(new Rectangle(
            anchor.Width > 0 ? anchor.Left : area.Left + (area.Width - width) / 2,
            anchor.Height > 0 ? anchor.Top : area.Top + (area.Height - height) / 2,
            width, height), area);
    }

    private void ScaleWindow(double factor) {
        var area = Screen.FromControl(this).WorkingArea;
        var chrome = SkDpi.Px(this, Chrome);
        // The client height is held between 180 logical units and what the screen can take. For
        // example, a 520 window at scale 1.2 gives round(450 × 1.2) = 540, so the new height is
        // 610.
        var client = Math.Max(SkDpi.Px(this, 180), Math.Min(area.Height - chrome,
            (int)Math.Round((Height - chrome) * factor)));
        var width = (int)Math.Round(client * Aspect);
        // The top-left corner stays put unless Fit has to move it back on screen.
        Bounds = Fit(new Rectangle(Left, Top, width, client + chrome), area);
    }

    private static Rectangle Fit(Rectangle r, Rectangle area) {
        // The rectangle is first shrunk to the area, then shifted. For example, in a 1920-wide
        // area a 400-wide window at left 1800 moves to 1520.
        var width = Math.Min(r.Width, area.Width);
        var height = Math.Min(r.Height, area.Height);
        var left = Math.Max(area.Left, Math.Min(area.Right - width, r.Left));
        var top = Math.Max(area.Top, Math.Min(area.Bottom - height, r.Top));
        return new Rectangle(left, top, width, height);
    }

    protected override void Dispose(bool disposing) {
        // The timer is released with the window.
        if (disposing) markerTimer.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>Opens one chart on its anchor. <see cref="Anchor"/> is the
    /// parent row's screen bounds, captured at close time; Empty
    /// falls back to centring.</summary>
    public sealed class Args {
        /// <summary>
        /// Immutable, so a captured Args cannot change under an in-flight LoadImage.
        /// </summary>
        public Args(string icao, AirportChart chart, bool night, Rectangle anchor) {
            Icao = icao;
            Chart = chart;
            Night = night;
            Anchor = anchor;
        }

        public string Icao { get; }
        public AirportChart Chart { get; }
        public bool Night { get; }
        public Rectangle Anchor { get; }
    }
}

/// <summary>Live aircraft position/heading for the overlay marker.</summary>
public readonly struct ChartAircraft(double latitude, double longitude, double headingTrue) {
    /// <summary>
    /// ChartViewer projects these coordinates through the chart's planview and subtracts 90 from
    /// HeadingTrue to get the marker's rotation.
    /// </summary>
    public double Latitude { get; } = latitude;
    public double Longitude { get; } = longitude;
    public double HeadingTrue { get; } = headingTrue;
}
