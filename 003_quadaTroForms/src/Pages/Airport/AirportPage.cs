/*
 * Runs an airport lookup page: a four-character code from the search box starts an airport-details
 * fetch and a weather fetch at the same time, then a chart-list fetch, and each result fills the
 * left text panel, the map or the chart list. A mode strip switches the left panel between airport
 * text, weather text and the chart list, and switches the right panel between the map and the
 * chart viewer. Picking a chart loads its image, trying the other day/night variant if the first
 * fails. The counters request and imageRequest let each async step drop its results once a newer
 * search or chart selection has started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using quadaTro.Controls;
using quadaTro.Core.Airport;
using quadaTro.Core.Backend;
using quadaTro.Core.I18n;
using quadaTro.Core.Nav;
using quadaTro.Core.Weather;
using quadaTro.Functions.Airport;

namespace quadaTro.Forms.Pages.Airport;

[Page("airport", "airport", 5, Icon = "BusinessOutline")]
public sealed class AirportPage : PageBase {
    /// <summary>
    /// Index of "airport.mode.chart" in the mode strip's items; ShowText separately treats index 1
    /// as the weather mode.
    /// </summary>
    private const int ChartMode = 2;

    private readonly AirportFunctions functions;
    private readonly SkTextBox query;
    private readonly SkKey search;
    private readonly SkKey popout;
    private readonly SkKey resetView;
    private readonly SkTabStrip mode;
    private readonly SkTabStrip mapType;
    private readonly SkTabStrip chartTab;
    private readonly SkTabStrip dayNight;
    private readonly SkTextView text;
    private readonly SkPanel infoPanel;
    private readonly SkPanel rightPanel;
    private readonly MapView map;
    private readonly ChartList chartList;
    private readonly ChartViewer chartViewer;
    private readonly Flex mapHeader;
    private readonly Flex chartHeader;
    /// <summary>
    /// Ticks only between OnActivated and OnDeactivated, so the chart viewer is repainted every 500
    /// ms only while the page is active.
    /// </summary>
    private readonly System.Windows.Forms.Timer markerTimer = new() { Interval = 500 };

    private AirportDetails? details;
    private MetarReport? metar;
    /// <summary>
    /// Stays empty until the first successful load; LoadChartsAsync compares its captured code
    /// against this to spot a switch to another airport.
    /// </summary>
    private string icao = "";
    private bool weatherLoading;
    private bool weatherMissing;
    /// <summary>
    /// Starts as NotFound, which StatusText maps through its default branch to the "no charts"
    /// text.
    /// </summary>
    private ChartListStatus chartStatus = ChartListStatus.NotFound;
    private IReadOnlyList<AirportChart> charts = [];
    private bool chartsLoading;
    private bool imageFailed;
    private bool imageLimited;
    private bool night;
    private AirportChart? chart;
    /// <summary>
    /// Bumped by each LoadAsync; every await compares its ticket to this, so results of an older
    /// search are dropped. imageRequest does the same for chart images and is also bumped when the
    /// selection is cleared.
    /// </summary>
    private int request;
    private int imageRequest;

    public AirportPage(AirportFunctions functions, Core.Sim.ISimHost host) {
        this.functions = functions;
        var aircraft = new ChartAircraftSource(host);

        // Input is limited to four upper-case alphanumeric characters, matching the four-character
        // check in SearchAsync.
        query = new SkTextBox {
            Mono = true, UpperCase = true, AlphaNumeric = true, MaxLength = 4,
            Placeholder = "airport.queryPlaceholder",
            Suggestions = Suggestions
        };
        // Picking a suggestion searches its code (the ICAO value built in Suggestions), not the
        // text typed so far.
        query.SuggestionPicked += async (_, code) => await SearchAsync(code);
        query.Submitted += async (_, _) => await SearchAsync(query.Text);

        search = Ui.IconButton("SearchOutline", "airport.search");
        search.Click += async (_, _) => await SearchAsync(query.Text);

        var input = new Flex { Horizontal = true, Gap = 4 };
        input.Add(query, FlexSize.Fill(), 0).Add(search, FlexSize.Px(24), 24);

        mode = new SkTabStrip { Style = SkStripStyle.Row, FontPx = 10, Pad = 2, Gap = 2 };
        mode.SetItems(["airport.mode.airport", "airport.mode.weather", "airport.mode.chart"]);
        mode.SelectedIndex = 0;
        mode.SelectedChanged += (_, _) => ShowMode();

        text = new SkTextView { Mono = false, WordWrap = true, FontPx = 10, LineGap = 2 };

        // Chart list
        chartTab = new SkTabStrip { Style = SkStripStyle.Row, FontPx = 10, Pad = 2, Gap = 2, Visible = false };
        // Labels come from ChartTabs, so strip index i always maps to ChartTabs[i].
        chartTab.SetItems(ChartTabs.Select(t => UiText.Raw(t.Label)));
        chartTab.SelectedIndex = 0;
        // Changing the tab drops the selected chart first, which also abandons any image download,
        // and then regroups the list for the new tab.
        chartTab.SelectedChanged += (_, _) => { SelectChart(null); ShowChartList(); };
        chartList = new ChartList { Visible = false };
        chartList.ChartSelected += chart => SelectChart(chart);

        var body = new Flex { Gap = 4 };
        body.Add(input, FlexSize.Px(26), 0).Add(mode, FlexSize.Px(26), 0).Add(text, FlexSize.Fill(), 0)
            .Add(chartTab, FlexSize.Px(24), 0).Add(chartList, FlexSize.Fill(), 0);
        infoPanel = new SkPanel { Title = "airportPanelTitle", Content = body };

        // Map header: map layer select
        map = new MapView();
        mapType = new SkTabStrip { Style = SkStripStyle.Row, FontPx = 9, Pad = 2, Gap = 2 };
        mapType.SetItems(["airport.map.street", "airport.map.satellite"]);
        mapType.SelectedIndex = 0;
        // Index 1 is the satellite item; any other index falls back to the street layer.
        mapType.SelectedChanged += (_, i) => map.Layer = i == 1 ? MapLayer.Satellite : MapLayer.Street;
        mapHeader = new Flex { Horizontal = true };
        mapHeader.Add(mapType, FlexSize.Content, 20);

        // Chart header
        chartViewer = new ChartViewer { Visible = false, Aircraft = aircraft.Current };
        dayNight = new SkTabStrip { Style = SkStripStyle.Row, FontPx = 9, Pad = 2, Gap = 2 };
        dayNight.SetItems(["airport.chart.day", "airport.chart.night"]);
        dayNight.SelectedIndex = 0;
        // Reloads the image of the chart already selected; LoadChartImageAsync returns at once
        // when there is none.
        dayNight.SelectedChanged += async (_, i) => { night = i == 1; await LoadChartImageAsync(); };
        resetView = Ui.IconButton("ScanOutline", "airport.chart.resetView", 20);
        resetView.Click += (_, _) => chartViewer.ResetView();
        popout = Ui.IconButton("OpenOutline", "airport.chart.popout", 20);
        popout.Click += (_, _) => {
            // The pop-out window gets the chart, the day/night choice and the viewer's screen
            // bounds, and is only opened once an image is shown.
            if (chart is not null && chartViewer.HasImage) {
                WindowManager.Show("chart-pip", new ChartPipWindow.Args(icao, chart, night, chartViewer.ScreenBounds));
            }
        };
        chartHeader = new Flex { Horizontal = true, Gap = 4, Visible = false };
        chartHeader.Add(dayNight, FlexSize.Content, 20).Add(resetView, FlexSize.Px(20), 20).Add(popout, FlexSize.Px(20), 20);

        var rightHeader = new Flex { Horizontal = true };
        rightHeader.Add(mapHeader, FlexSize.Content, 0).Add(chartHeader, FlexSize.Content, 0);

        var stage = new Flex();
        stage.Add(map, FlexSize.Fill(), 0).Add(chartViewer, FlexSize.Fill(), 0);
        rightPanel = new SkPanel { Title = "map", Header = rightHeader, Content = stage };

        markerTimer.Tick += (_, _) => {
            // Keep the aircraft marker moving while the chart is open.
            if (chartViewer.IsShown && chartViewer.Chart?.Planview is not null) chartViewer.InvalidateVisual();
        };

        var panels = new Flex { Horizontal = true, Gap = 4 };
        panels.Add(infoPanel, FlexSize.Fill());
        // The map/chart side gets a fill weight of 1.618, set against the info panel's default
        // Fill().
        panels.Add(rightPanel, FlexSize.Fill(1.618f));
        Content = panels;

        // Applies the initial visibility for mode index 0 (airport text and map).
        ShowMode();
    }

    public override void OnActivated() {
        base.OnActivated();
        markerTimer.Start();
    }

    public override void OnDeactivated() {
        base.OnDeactivated();
        markerTimer.Stop();
    }

    /// <summary>
    /// WarmUpAsync is started without being awaited; only a departure code of exactly four
    /// characters triggers the preload search.
    /// </summary>
    protected override async void OnFirstShown() {
        functions.WarmUpAsync();
        // Preload the departure airport.
        if (functions.Departure.Length == 4) await Quick(functions.Departure);
    }

    /// <summary>
    /// Rebuilds the translated texts, including the chart group titles, which are translated
    /// strings.
    /// </summary>
    protected override void ApplyTexts() {
        ShowText();
        ShowChartList();
    }

    private async Task Quick(string code) {
        if (string.IsNullOrEmpty(code)) return;
        query.Text = code;
        await SearchAsync(code);
    }

    /// <summary>
    /// Each suggestion's value is the bare ICAO code; its display text joins tag, code and the name
    /// clipped to 32 characters, and blank parts are skipped.
    /// </summary>
    private IReadOnlyList<SkSuggestion> Suggestions(string input) =>
        [.. functions.Suggest(input).Select(h => new SkSuggestion(
            h.Icao,
            Join("  ", h.Tag, h.Icao, Clip(h.Name, 32))))];

    /// <summary>
    /// Null or short strings pass through unchanged; a 40-character name with max 32 becomes its
    /// first 31 characters plus "…", 32 in all.
    /// </summary>
    private static string? Clip(string? s, int max) => s is null || s.Length <= max ? s : s[..(max - 1)] + "…";

    /// <summary>
    /// Input is trimmed and upper-cased; an empty string returns silently, while any other length
    /// than four shows a warning. The search button is re-enabled in finally even if loading
    /// throws.
    /// </summary>
    private async Task SearchAsync(string? input) {
        var code = (input ?? "").Trim().ToUpperInvariant();
        if (code.Length == 0) return;
        if (code.Length != 4) {
            Dialogs.Warn(Tr.T("airportPanelTitle"), Tr.T("airport.icaoRequired"), FindForm());
            return;
        }
        search.Enabled = false;
        try { await LoadAsync(code); }
        finally { search.Enabled = true; }
    }

    private async Task LoadAsync(string code) {
        // The ticket taken here is compared after each await; a newer search increments request
        // and makes this call stop updating the page.
        var ticket = ++request;
        query.Text = code;

        // Both tasks are started before either is awaited, so the weather fetch runs while the
        // airport data loads.
        var loadTask = functions.LoadAsync(code);
        var weatherTask = functions.WeatherAsync(code);
        var result = await loadTask;
        if (ticket != request) return;
        if (!result.Success) {
            // A failed lookup keeps the previously shown airport; the reason "navdata" selects the
            // missing-navdata message, and every other reason the not-found message.
            Dialogs.Warn(Tr.T("airportPanelTitle"), Tr.T(result.Reason == "navdata" ? "airport.navdataMissing" : "airport.notFoundIcao"), FindForm());
            return;
        }

        icao = code.ToUpperInvariant();
        details = result.Data!;
        metar = null;
        // Weather is marked as loading so the weather view shows a loading text until weatherTask
        // completes.
        weatherLoading = true;
        weatherMissing = false;

        var airport = details.Airport;
        infoPanel.TitleRight = UiText.Raw(icao);
        map.ShowAirport(airport.Latitude, airport.Longitude, icao);
        ShowText();

        // The chart list is started before waiting for the weather, so a slow weather reply does
        // not hold up the charts.
        var chartsTask = LoadChartsAsync(ticket);

        var weather = await weatherTask;
        if (ticket != request) return;
        weatherLoading = false;
        metar = weather.Success ? weather.Data : null;
        weatherMissing = !weather.Success;
        ShowText();

        // Awaited last so this call finishes only after the chart list has been handled.
        await chartsTask;
    }

    // ── Mode switch ─────────────────────────────────────────────────────

    private void ShowMode() {
        // Chart mode hides the text and map and shows the chart tab, chart list and chart viewer;
        // the other two modes do the opposite.
        var chartMode = mode.SelectedIndex == ChartMode;
        text.Visible = !chartMode;
        chartTab.Visible = chartList.Visible = chartMode;
        map.Visible = mapHeader.Visible = !chartMode;
        chartViewer.Visible = chartHeader.Visible = chartMode;
        ShowRightTitle();
        ShowText();
        InvalidateMeasure();
    }

    private void ShowRightTitle() {
        var chartMode = mode.SelectedIndex == ChartMode;
        // In chart mode the title is the generic chart key until a chart is selected, then the
        // chart's raw title; outside chart mode it is "map".
        rightPanel.Title = chartMode ? chart is null ? "airport.mode.chart" : UiText.Raw(chart.Title) : "map";
        rightPanel.TitleRight = chartMode && chart is not null ? UiText.Raw(chart.IndexNumber) : default;
        // Pop-out and reset are only useful with an image, so both follow the viewer's HasImage.
        popout.Enabled = resetView.Enabled = chartViewer.HasImage;
    }

    // ── Chart list ──────────────────────────────────────────────────────

    private async Task LoadChartsAsync(int ticket) {
        // Captures the code so the result is dropped both on a newer search and on any change of
        // icao. The list and selection are cleared first so charts of the previous airport never
        // stay shown.
        var target = icao;
        chartsLoading = true;
        charts = [];
        SelectChart(null);
        ShowChartList();

        var (status, items) = await functions.ChartsAsync(target);
        if (ticket != request || target != icao) return;
        chartsLoading = false;
        chartStatus = status;
        charts = items;
        ShowChartList();
    }

    private void ShowChartList() {
        // Clamps the strip index into 0..4, so -1 (no selection) shows the first tab.
        var index = Math.Max(0, Math.Min(ChartTabs.Length - 1, chartTab.SelectedIndex));
        var tab = ChartTabs[index];
        var groups = new List<(string Title, List<AirportChart> List)>();
        foreach (var item in charts.Where(c => tab.Categories.Contains(c.Category))) {
            // On the APP tab, charts are grouped per runway set, for example runways 09L and 09R
            // give a title built from "09L/09R"; charts without runways and all other tabs use one
            // group titled after the tab.
            var title = tab.Id == "app" && item.Runways.Count > 0
                ? Tr.F("airport.chart.runway", ("runway", string.Join("/", item.Runways)))
                : Tr.T("airport.chart.group." + tab.Id);
            // Insertion order.
            var position = groups.FindIndex(g => g.Title == title);
            // A linear search keeps groups in order of first appearance; charts whose titles match
            // are merged into one group.
            if (position < 0) groups.Add((title, [item]));
            else groups[position].List.Add(item);
        }
        chartList.SetGroups(groups.Select(g => (g.Title, (IReadOnlyList<AirportChart>)g.List)));
        // Reapplies the selection because SetGroups rebuilds the list.
        chartList.Selected = chart;
        chartList.Message = UiText.Raw(StatusText());
        ShowChartMessage();
    }

    private string StatusText() {
        // A missing airport beats loading, and loading beats the stored status, since chartStatus
        // still holds the previous airport's value during a load.
        if (details is null) return Tr.T("airport.chart.noAirport");
        if (chartsLoading) return Tr.T("airport.chart.loading");
        return chartStatus switch {
            ChartListStatus.NoPackage => Tr.F("airport.chart.noPackage", ("folder", functions.ChartFolder)),
            ChartListStatus.Error => Tr.T("airport.chart.damaged"),
            ChartListStatus.NoKey => Tr.T("airport.chart.subscribe"),
            ChartListStatus.Offline => Tr.T("airport.chart.offline"),
            ChartListStatus.Limit => Tr.T("airport.chart.limit"),
            _ => Tr.T("airport.chart.none"),
        };
    }

    /// <summary> Center overlay message — image coming, failure, or waiting. </summary>
    private void ShowChartMessage() {
        // With a chart selected, a limit beats a failure, which beats loading; without one, the
        // pick prompt appears only after an Ok list for a loaded airport, otherwise the list
        // status text.
        var message = chart is not null
            ? Tr.T(imageLimited ? "airport.chart.limit" : imageFailed ? "airport.chart.imageFailed" : "airport.chart.loading")
            : chartStatus == ChartListStatus.Ok && !chartsLoading && details is not null ? Tr.T("airport.chart.pick") : StatusText();
        chartViewer.Message = UiText.Raw(message);
    }

    private void SelectChart(AirportChart? next) {
        chart = next;
        chartList.Selected = next;
        // The image load is started without being awaited; it updates the title and message
        // itself.
        if (next is not null) _ = LoadChartImageAsync();
        else {
            // Invalidate any running download — its image may arrive later.
            imageRequest++;
            imageFailed = imageLimited = false;
            chartViewer.Clear();
            ShowRightTitle();
            ShowChartMessage();
        }
    }

    /// <summary>
    /// Loads the image of the current chart, tagging the load with a new imageRequest ticket.
    /// </summary>
    private async Task LoadChartImageAsync() {
        var current = chart;
        if (current is null) return;
        var ticket = ++imageRequest;
        imageFailed = imageLimited = false;

        // Keep the existing chart across the day/night switch.
        if (chartViewer.Chart?.Id != current.Id) chartViewer.Clear();
        ShowRightTitle();
        ShowChartMessage();

        // The chosen variant is tried first; for example in night mode a null result with Error
        // status then tries ImageDay, unless that is empty or the same path. A Limit status stops
        // the fallback.
        var first = night ? current.ImageNight : current.ImageDay;
        var second = night ? current.ImageDay : current.ImageNight;
        var (bytes, status) = await functions.ChartImageAsync(icao, first);
        if (bytes is null && status is not ChartListStatus.Limit && second.Length > 0 && second != first)
            (bytes, status) = await functions.ChartImageAsync(icao, second);
        // Drops the result if another load or a selection change happened meanwhile, compared both
        // by ticket and by chart reference.
        if (ticket != imageRequest || current != chart) return;

        chartViewer.Show(current, bytes);
        // Failure is taken from whether the viewer ended up with an image, so bytes the viewer
        // could not show count as failed too.
        imageFailed = !chartViewer.HasImage;
        imageLimited = imageFailed && status == ChartListStatus.Limit;
        ShowRightTitle();
        ShowChartMessage();
    }

    // ── Texts ───────────────────────────────────────────────────────────

    private void ShowText() {
        // Before any airport is loaded every mode shows the hint; otherwise index 1 shows weather
        // and both other indexes build the airport text.
        if (details is null) {
            text.Text = Tr.T("airport.hint");
            return;
        }
        text.Text = mode.SelectedIndex == 1 ? WeatherText() : AirportText();
    }

    private static readonly System.Globalization.CultureInfo Inv = System.Globalization.CultureInfo.InvariantCulture;

    private static string Section(string title) => "──── " + title + " ────";

    /// <summary>
    /// Blank or missing values print the translated "n/a" text, so each label line always appears.
    /// </summary>
    private static string Line(string key, string? value) =>
        Tr.T(key) + ": " + (string.IsNullOrWhiteSpace(value) ? Tr.T("airport.na") : value);

    /// <summary>
    /// Blank parts are dropped before joining, so Join(" / ", "ABCD", null) gives "ABCD" with no
    /// trailing separator.
    /// </summary>
    private static string Join(string sep, params string?[] parts) => string.Join(sep, parts.Where(p => !string.IsNullOrWhiteSpace(p)));

    /// <summary>
    /// Null stays null so Line prints "n/a"; for example 3.46 with "0.0" gives "3.5°", and
    /// Feet(12500) gives "12,500 ft".
    /// </summary>
    private static string? Deg(double? v, string format) => v is { } d ? d.ToString(format, Inv) + "°" : null;
    private static string? Feet(int? v) => v is { } f ? f.ToString("#,0", Inv) + " ft" : null;

    private string AirportText() {
        // details is non-null here because ShowText only calls this after its null check.
        var airport = details!.Airport;
        var sb = new System.Text.StringBuilder();
        sb.AppendLine(Section(Tr.T("airportInformationTitle")));
        sb.AppendLine(Line("airport.info.icao", Join(" / ", airport.Icao, airport.Iata)));
        var displayName = functions.DisplayName(airport.Icao, airport.Name);
        // The display name is shown with the stored name in parentheses only when the two differ.
        sb.AppendLine(Line("airport.info.name", displayName == airport.Name ? airport.Name : displayName + " (" + airport.Name + ")"));
        sb.AppendLine(Line("airport.info.city", Join(", ", airport.City, airport.Country)));
        sb.AppendLine(Line("airport.info.elevation", Feet(airport.ElevationFeet)));
        sb.AppendLine(Line("airport.info.position", airport.Latitude.ToString("0.00000", Inv) + "°, " + airport.Longitude.ToString("0.00000", Inv) + "°"));
        sb.AppendLine(Line("airport.info.magvar", Deg(airport.MagneticVariation, "0.0")));
        sb.AppendLine(Line("airport.info.ta", Feet(airport.TransitionAltitude)));
        sb.AppendLine(Line("airport.info.tl", Feet(airport.TransitionLevel)));

        sb.AppendLine();
        sb.AppendLine(Section(Tr.T("airport.info.runways") + " (" + details.Runways.Count + ")"));
        if (details.Runways.Count == 0) sb.AppendLine(Tr.T("airport.info.noRunways"));
        foreach (var rw in details.Runways) {
            sb.AppendLine(Tr.T("airport.info.runway") + " " + rw.Id);
            sb.AppendLine("  " + Line("airport.info.heading", Deg(rw.MagneticHeading, "0")));
            // Without a length the whole size is null and prints "n/a" even if a width exists;
            // 10000 by 150 gives "10,000 × 150 ft".
            var size = rw.LengthFeet is { } ln ? ln.ToString("#,0", Inv) + (rw.WidthFeet is { } w ? " × " + w.ToString("#,0", Inv) : "") + " ft" : null;
            sb.AppendLine("  " + Line("airport.info.size", size));
            sb.AppendLine("  " + Line("airport.info.thresholdElevation", Feet(rw.ElevationFeet)));
            // For example 109.5 MHz with ident "IABC" gives "109.50 MHz (IABC)"; an empty ident
            // omits the parentheses.
            var ils = rw.IlsFrequencyMhz is { } f ? f.ToString("0.00", Inv) + " MHz" + (rw.IlsIdent.Length > 0 ? " (" + rw.IlsIdent + ")" : "") : null;
            sb.AppendLine("  " + Line("airport.info.ils", ils));
        }
        // Removes the trailing line break left by the last AppendLine.
        return sb.ToString().TrimEnd();
    }

    private string WeatherText() {
        if (weatherLoading) return Tr.T("airport.weatherLoading");
        // A failed weather fetch and a missing report show the same not-found text.
        if (weatherMissing || metar is null) return Tr.T("airportWeatherNotFound");

        var sb = new System.Text.StringBuilder();
        // Unlike Line, this skips blank values entirely instead of printing "n/a".
        void Add(string key, string? value) {
            if (!string.IsNullOrWhiteSpace(value)) sb.AppendLine(Tr.T(key) + ": " + value);
        }
        sb.AppendLine(Section("METAR"));
        sb.AppendLine(metar.Raw);
        // An undecoded report shows only the raw METAR text.
        if (!metar.Decoded) return sb.ToString().TrimEnd();

        sb.AppendLine();
        sb.AppendLine(Section(Tr.T("airport.wx.decoded")));
        Add("airport.wx.type", metar.Type);
        Add("airport.wx.station", metar.Station);
        Add("airport.wx.time", metar.Time);
        Add("airport.wx.wind", metar.Wind);
        Add("airport.wx.variable", metar.WindVariable);
        Add("airport.wx.visibility", metar.Visibility);
        Add("airport.wx.clouds", metar.Clouds);
        // A null weather group prints the translated "none" text; an empty string is skipped by
        // Add.
        Add("airport.wx.weather", metar.Weather ?? Tr.T("airport.wx.none"));
        Add("airport.wx.temperature", metar.Temperature);
        Add("airport.wx.humidity", metar.Humidity);
        Add("airport.wx.dewPoint", metar.DewPoint);
        Add("airport.wx.pressure", metar.Pressure);
        if (metar.Nosig) sb.AppendLine(Tr.T("airport.wx.nosig"));
        Add("airport.wx.remarks", metar.Remarks);
        sb.AppendLine();
        sb.AppendLine(Tr.F("airport.wx.source", ("source", metar.Source)));
        return sb.ToString().TrimEnd();
    }

    /// <summary> Chart tabs — id, label and the chart categories each tab lists. </summary>
    private static readonly (string Id, string Label, string[] Categories)[] ChartTabs = [
        ("star", "STAR", ["ARR"]),
        ("app", "APP", ["APP"]),
        ("taxi", "TAXI", ["APT", "TAXI", "GND"]),
        ("sid", "SID", ["DEP"]),
        ("ref", "REF", ["REF"]),
    ];
}

/// <summary> Supplies the aircraft position and heading for the chart viewer. </summary>
public sealed class ChartAircraftSource(Core.Sim.ISimHost host) {
    /// <summary>
    /// The three simulator variables are requested once, when the source is built.
    /// </summary>
    private readonly Core.Sim.ISimVar lat = host.Var("S:PLANE LATITUDE|degree");
    private readonly Core.Sim.ISimVar lon = host.Var("S:PLANE LONGITUDE|degree");
    private readonly Core.Sim.ISimVar heading = host.Var("S:PLANE HEADING DEGREES TRUE|degree");

    public ChartAircraft? Current() {
        // No position is returned while the simulator is disconnected or latitude or longitude has
        // no value yet.
        if (host.State != Core.Sim.SimConnectionState.Connected || !lat.HasValue || !lon.HasValue) return null;
        // A position of exactly 0, 0 is treated as no position as well.
        if (lat.Value == 0 && lon.Value == 0) return null;
        // A missing heading falls back to 0 instead of hiding the aircraft.
        return new ChartAircraft(lat.Value, lon.Value, heading.HasValue ? heading.Value : 0);
    }
}
