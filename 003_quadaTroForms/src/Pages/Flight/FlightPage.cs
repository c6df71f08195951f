using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Core.Replay;
using quadaTro.Functions.Landing;
using quadaTro.Functions.Checklist;
using quadaTro.Functions.Replay;

namespace quadaTro.Forms.Pages.Flight;

// Flight (tab 9)
// The top tab strip switches between Overview (altitude / speed profiles and the flight
// score), Checklist, Replay and Landing Recordings.
[Page("flight", "flight", 9, Icon = "SpeedometerOutline")]
public sealed class FlightPage : PageBase
{
    /// <summary>
    /// These are logical tab ids. The strip's SelectedIndex is a position in shownTabs, and it only
    /// equals the id while no earlier tab is hidden.
    /// </summary>
    private const int OverviewTab = 0;
    private const int ChecklistTab = 1;
    private const int ReplayTab = 2;
    private const int RecordingsTab = 3;
    private readonly FlightScoreStore store;
    // Altitude (flight level) and speed (knots) get separate charts with their own axes.
    private readonly SkLineChart altitudeChart;
    private readonly SkLineChart speedChart;
    private readonly SkLineSeries alt, gAlt;
    private readonly SkLineSeries gs, ias, tas;
    private readonly SkScreen total;
    private readonly ScoreList list;
    private readonly SkTabStrip tabs;
    private readonly Flex overview;
    private readonly ChecklistView checklist;
    private readonly LandingRecordingsView recordings;
    private readonly ReplayView replay;
    private FlightScoreReport shownScore;
    private bool active;
    private readonly SettingsStore settingsStore;
    /// <summary>
    /// Maps strip position to logical tab id. It is rebuilt by ApplyRecordingEnabled and always
    /// starts with Overview and Checklist.
    /// </summary>
    private readonly List<int> shownTabs = new List<int>();

    public FlightPage(FlightScoreStore store, LandingRecordingStore recordingStore,
        LandingRecordingFunctions recordingFunctions, SettingsStore settings, ReplayStore replayStore,
        ReplayFunctions replayFunctions, ChecklistStore checklistStore, ChecklistFunctions checklistFunctions)
    {
        this.store = store;

        alt = new SkLineSeries(UiText.Raw("Alt"), Color.FromArgb(125, 211, 252));
        gAlt = new SkLineSeries(UiText.Raw("GAlt"), Color.FromArgb(250, 204, 21));
        altitudeChart = new SkLineChart
        {
            XTitle = "flight.timeMinutes",
            YTitle = "flight.altitudeFl",
            DefaultYMax = 400
        };
        altitudeChart.SetSeries(alt, gAlt);

        gs = new SkLineSeries(UiText.Raw("GS"), Color.FromArgb(52, 211, 153));
        ias = new SkLineSeries(UiText.Raw("IAS"), Color.FromArgb(96, 165, 250));
        tas = new SkLineSeries(UiText.Raw("TAS"), Color.FromArgb(251, 113, 133));
        speedChart = new SkLineChart
        {
            XTitle = "flight.timeMinutes",
            YTitle = "flight.speedKnots",
            DefaultYMax = 300
        };
        speedChart.SetSeries(gs, ias, tas);

        // The two charts stack vertically.
        var chartArea = new Flex { Gap = 4f };
        var altP = chartArea.Add(new SkPanel { Title = "flight.altitudeProfile", Content = altitudeChart },
            FlexSize.Fill());
        altP.Add(new SkPanel { Title = "flight.speedProfile", Content = speedChart }, FlexSize.Fill());

        // Right: Total has a fixed height and the score list takes the remainder, so Total stays
        // visible when the rows grow.
        total = new SkScreen { Caption = "flightScore.total", Text = UiText.Raw(""), FontPx = 14, CaptionPx = 9 };
        list = new ScoreList();
        var sideStack = new ScrollStack { Gap = 0f };
        sideStack.Add(list, FlexSize.Content);
        var side = new Flex { Gap = 4f };
        // Fixed 38 px height with shrink 0, so the score list can never squeeze the total off the
        // panel.
        side.Add(total, FlexSize.Px(38f), 0);
        side.Add(sideStack, FlexSize.Fill());
        var scorePanel = new SkPanel { Title = "flightScore.title", Content = side };

        // The chart area stays wide next to the narrower score list.
        overview = new Flex { Horizontal = true, Gap = 4f };
        overview.Add(chartArea, FlexSize.Fill(3)).Add(scorePanel, FlexSize.Fill(2));

        // Overview / Checklist / Replay / Landing Recordings share one paint area; at most one
        // view is visible, so only the visible one consumes the flex height.
        checklist = new ChecklistView(checklistStore, checklistFunctions) { Visible = false };
        recordings = new LandingRecordingsView(recordingStore, recordingFunctions, settings)
        {
            Visible = false
        };
        recordings.OpenReplayRequested += (_, _) =>
        {
            // The handler reads the tabs field when it fires, not here, so tabs being assigned
            // later is fine. When Replay is hidden, IndexOf gives -1 and the clamp in ShowTab maps
            // that to the first shown tab.
            tabs.SelectedIndex = shownTabs.IndexOf(ReplayTab);
            ShowTab();
        };
        replay = new ReplayView(replayStore, replayFunctions) { Visible = false };
        tabs = new SkTabStrip { Style = SkStripStyle.Panel, FontPx = 9f, Pad = 2f, Gap = 2f };
        settingsStore = settings;
        // tabs and settingsStore must both be assigned before this call, because
        // ApplyRecordingEnabled reads each of them.
        ApplyRecordingEnabled();
        tabs.SelectedChanged += (_, _) => ShowTab();
        System.ComponentModel.PropertyChangedEventHandler onRecordingChanged = (_, e) =>
        {
            if (e.PropertyName == "RecordingEnabled")
            {
                // Posted so the tab rebuild and the visibility change run on the UI thread,
                // whichever thread raised the property change.
                UiThread.Post(() => { ApplyRecordingEnabled(); ShowTab(); });
            }
        };
        var watchedSettings = settings.Current;
        watchedSettings.PropertyChanged += onRecordingChanged;
        // Reloaded replaces Current wholesale, so the property handler above is moved to the new
        // object here. The hidden-tab sync must hang off Reloaded as well.
        settings.Reloaded += (_, _) =>
        {
            watchedSettings.PropertyChanged -= onRecordingChanged;
            watchedSettings = settings.Current;
            watchedSettings.PropertyChanged += onRecordingChanged;
            ApplyRecordingEnabled();
            ShowTab();
        };
        // The tab strip takes its own width and a spacer fills the rest of the row.
        var tabColumn = new Flex { Horizontal = true };
        tabColumn.Add(tabs, FlexSize.Content).Add(new Flex(), FlexSize.Fill());
        // The tab row sits above the tab content.
        var views = new Flex();
        views.Add(overview, FlexSize.Fill()).Add(checklist, FlexSize.Fill())
            .Add(replay, FlexSize.Fill()).Add(recordings, FlexSize.Fill());
        var tabArea = new Flex { Gap = 4f };
        tabArea.Add(tabColumn, FlexSize.Px(22f), 0);
        tabArea.Add(views, FlexSize.Fill());
        Content = tabArea;

        // Subscribed last, after every series and view the handler touches exists.
        store.PropertyChanged += OnStoreChanged;
    }

    public override void OnActivated()
    {
        base.OnActivated();
        active = true;
        ShowTab();
    }

    public override void OnDeactivated()
    {
        base.OnDeactivated();
        active = false;
        // All child views are deactivated, whichever tab is showing, so none keeps working while
        // the page is hidden.
        checklist.Deactivate();
        recordings.Deactivate();
        replay.Deactivate();
    }

    protected override void ApplyTexts()
    {
        // The total line contains translated text (the cabin label), so the cached report is
        // dropped to force a rebuild in the new language.
        shownScore = null;
        ShowScore();
        if (checklist.Visible)
        {
            checklist.Refresh();
        }
        if (recordings.Visible)
        {
            recordings.Refresh();
        }
        if (replay.Visible)
        {
            replay.Refresh();
        }
    }

    // The Replay and Landing Recordings tabs are shown only when recording is enabled in
    // Settings. Overview and Checklist are always visible.
    private void ApplyRecordingEnabled()
    {
        // Remember the logical tab, not the strip index, so the selection survives the rebuild. If
        // the selected tab is being hidden, IndexOf returns -1 below and Math.Max turns that into
        // 0, which is Overview.
        var current = shownTabs.Count > 0 && tabs.SelectedIndex >= 0 && tabs.SelectedIndex < shownTabs.Count
            ? shownTabs[tabs.SelectedIndex] : OverviewTab;
        shownTabs.Clear();
        shownTabs.Add(OverviewTab);
        shownTabs.Add(ChecklistTab);
        if (settingsStore.Current.RecordingEnabled)
        {
            shownTabs.Add(ReplayTab);
            shownTabs.Add(RecordingsTab);
        }
        var names = new Dictionary<int, UiText>
        {
            [OverviewTab] = "flight.tab.overview", [ChecklistTab] = "flight.tab.checklist",
            [ReplayTab] = "flight.tab.replay", [RecordingsTab] = "flight.tab.landingRec"
        };
        tabs.SetItems(shownTabs.Select(tab => names[tab]).ToArray());
        tabs.SelectedIndex = Math.Max(0, shownTabs.IndexOf(current));
    }

    private void ShowTab()
    {
        // Clamp SelectedIndex into shownTabs, so -1 or an index left over from a longer list still
        // picks a valid tab.
        var selected = shownTabs[Math.Max(0, Math.Min(shownTabs.Count - 1, tabs.SelectedIndex))];
        overview.Visible = selected == OverviewTab;
        checklist.Visible = selected == ChecklistTab;
        replay.Visible = selected == ReplayTab;
        recordings.Visible = selected == RecordingsTab;
        // Flex excludes Visible=false children from layout; remeasure so the newly shown view
        // gets its bounds. Done unconditionally, also while the page is inactive.
        InvalidateMeasure();
        // While the page is inactive only visibility is updated. Child views are activated later,
        // when OnActivated calls ShowTab again.
        if (!active)
        {
            return;
        }
        if (selected == ChecklistTab)
        {
            checklist.Activate();
        }
        else
        {
            checklist.Deactivate();
        }
        if (selected == ReplayTab)
        {
            replay.Activate();
        }
        else
        {
            replay.Deactivate();
        }
        if (selected == RecordingsTab)
        {
            recordings.Activate();
        }
        else
        {
            recordings.Deactivate();
        }
        if (selected == OverviewTab)
        {
            // Overview redraw is cheap and keeps the charts / score in sync.
            ShowProfile();
            // Clearing the cached report makes ShowScore redraw even when the store's score is
            // unchanged.
            shownScore = null;
            ShowScore();
        }
    }

    private void OnStoreChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only the Overview tab shows store data; other tabs hold their own state and
        // refresh on activation.
        if (!active || !overview.Visible)
        {
            return;
        }
        if (e.PropertyName == nameof(FlightScoreStore.Profile))
        {
            ShowProfile();
        }
        else if (e.PropertyName == nameof(FlightScoreStore.Score))
        {
            ShowScore();
        }
    }

    private void ShowProfile()
    {
        var profile = store.Profile;
        // X = minutes, Y = flight level (altitude) / knots (speed).
        alt.Points = profile.Select(point => new PointF((float)point.Minute, Fl(point.Altitude))).ToArray();
        gAlt.Points = profile.Select(point => new PointF((float)point.Minute, Fl(point.GroundAltitude))).ToArray();
        gs.Points = profile.Select(point => new PointF((float)point.Minute, (float)point.GroundSpeed)).ToArray();
        ias.Points = profile.Select(point => new PointF((float)point.Minute, (float)point.IndicatedAirspeed)).ToArray();
        tas.Points = profile.Select(point => new PointF((float)point.Minute, (float)point.TrueAirspeed)).ToArray();
        altitudeChart.Refresh();
        speedChart.Refresh();
    }

    private static float Fl(double feet)
    {
        // Feet to flight level, one decimal place, with negative altitudes clamped to 0. For
        // example 35,000 ft gives 350 and 12,340 ft gives 123.4.
        return (float)Math.Round(Math.Max(0, feet) / 100, 1);
    }

    private void ShowScore()
    {
        var report = store.Score;
        // Skip the redraw when the report matches the last one shown. A null report after a null
        // cache falls through and clears the panel.
        if (shownScore is not null && SameScore(report, shownScore))
        {
            return;
        }

        shownScore = report;
        if (report is null || report.Rows.Count == 0)
        {
            // No snapshot yet: a message here would be the only text on a page whose whole point
            // is the numbers, so the panel reads as broken rather than as empty.
            total.Text = UiText.Raw("");
            list.SetRows(null);
            return;
        }

        // Invariant culture keeps the digits free of locale separators, giving for example
        // "80+5-3" after a total of "82 /100 pt".
        var parts = report.Positive.ToString(Inv) + "+" + report.Bonus.ToString(Inv) + "-" +
                    report.Penalty.ToString(Inv);
        var text = report.Total.ToString(Inv) + " /100 pt   (" + parts + ")";
        // A negative CabinScore means there is no cabin grade, and the cabin part is left out.
        if (report.CabinScore >= 0)
        {
            text += "   " + Tr.T("flightScore.cabin") + " " + CabinGrade.Of(report.CabinScore);
        }

        total.Text = UiText.Raw(text);
        list.SetRows(report.Rows);
    }

    private static bool SameScore(FlightScoreReport a, FlightScoreReport b)
    {
        if (a is null || b is null)
        {
            // Two nulls count as equal; one null and one report do not.
            return a == b;
        }

        if (a.Total != b.Total || a.Positive != b.Positive || a.Bonus != b.Bonus ||
            a.Penalty != b.Penalty || a.Rows.Count != b.Rows.Count)
        {
            return false;
        }

        for (var i = 0; i < a.Rows.Count; i++)
        {
            var left = a.Rows[i];
            var right = b.Rows[i];
            // Only these row fields are compared, so a change confined to any other row field does
            // not trigger a redraw.
            if (left.Key != right.Key || left.Kind != right.Kind || left.Score != right.Score ||
                left.Total != right.Total || left.Status != right.Status)
            {
                return false;
            }
        }

        return true;
    }

    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
}
