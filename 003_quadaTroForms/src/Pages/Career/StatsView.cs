/*
 * Turns a career state into a statistics page: a grid of totals, score and income line charts, a
 * list of records, and a map of visited airports and flown routes. The constructor builds the
 * layout once, and every later refresh goes through Show. Show recomputes the stats, fills each
 * widget, keeps the stats in a field and then draws the map. DrawMap reads that field, so it does
 * nothing until Show has been given a non-null state; Activated redraws the map from the last
 * stats.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Career;
using quadaTro.Core.I18n;
using quadaTro.Core.State;
using quadaTro.Functions.Career;

namespace quadaTro.Forms.Pages.Career;

/// <summary>
/// 统计页。纯派生：读出飞行史算出来，本身不存东西。
/// </summary>
public sealed class StatsView : CareerView
{
    /// <summary>
    /// Each series gets a pair of colors, the plain one first and the Light one second.
    /// </summary>
    private static readonly Color ScoreColor = Color.FromArgb(96, 165, 250), ScoreColorLight = Color.FromArgb(37, 99, 235);
    private static readonly Color LandingColor = Color.FromArgb(250, 204, 21), LandingColorLight = Color.FromArgb(202, 138, 4);
    private static readonly Color NetColor = Color.FromArgb(52, 211, 153), NetColorLight = Color.FromArgb(5, 150, 105);
    private static readonly Color AverageColor = Color.FromArgb(251, 146, 60), AverageColorLight = Color.FromArgb(234, 88, 12);

    /// <summary>
    /// The grid's keys are the same i18n keys that Show later passes to Set, so the two lists must
    /// stay in step.
    /// </summary>
    private readonly KeyValueGrid overview;
    private readonly SkLineSeries score, landing, net, average;
    private readonly SkLineChart scoreChart, incomeChart;
    private readonly MapView map;
    private readonly SkPanel mapPanel;
    private readonly SkTable records;

    private CareerStats stats;

    public StatsView(CareerFunctions functions, CareerStore store) : base(functions, store)
    {
        overview = Grid(4, "career.stats.legs", "career.stats.hours", "career.stats.distance",
            "career.stats.earnings", "career.stats.airports", "career.stats.countries", "career.stats.continents", "career.stats.passRate");
        var overviewPanel = new SkPanel { Title = "career.stats.overview", Content = overview };

        score = new SkLineSeries("career.stats.flightScore", ScoreColor, ScoreColorLight);
        landing = new SkLineSeries("career.stats.landingScore", LandingColor, LandingColorLight);
        scoreChart = new SkLineChart { XTitle = "career.stats.legAxis", YTitle = "career.stats.scoreAxis", DefaultYMax = 100, YTickInterval = 20, XTickInterval = 1, MinXSpan = 5 };
        scoreChart.SetSeries(score, landing);

        net = new SkLineSeries("career.stats.netPay", NetColor, NetColorLight);
        average = new SkLineSeries("career.stats.average5", AverageColor, AverageColorLight);
        // AllowNegative is set because a leg's net pay can fall below zero.
        incomeChart = new SkLineChart { XTitle = "career.stats.legAxis", YTitle = "career.stats.usdAxis", DefaultYMax = 500, YTickInterval = 50, XTickInterval = 1, MinXSpan = 5, YLabelDigits = 5, AllowNegative = true };
        incomeChart.SetSeries(net, average);

        var charts = new Flex { Gap = 4 };
        charts.Add(overviewPanel, FlexSize.Content)
              .Add(new SkPanel { Title = "career.stats.scoreTrend", Content = scoreChart }, FlexSize.Fill())
              .Add(new SkPanel { Title = "career.stats.incomeTrend", Content = incomeChart }, FlexSize.Fill());

        map = new MapView { Compact = true };
        mapPanel = new SkPanel { Title = "career.stats.map", Content = map };
        records = new SkTable { ShowHeader = false };
        records.SetColumns(new SkColumn(UiText.Raw(""), -1, System.Drawing.ContentAlignment.MiddleLeft),
                           new SkColumn(UiText.Raw(""), 0, System.Drawing.ContentAlignment.MiddleLeft));
        var side = new ScrollStack { Gap = 0 };
        side.Add(records, FlexSize.Content);
        var bottom = new Flex { Gap = 4 };
        bottom.Add(mapPanel, FlexSize.Fill())
              .Add(new SkPanel { Title = "career.stats.records", Content = side }, FlexSize.Fill());

        var body = new Flex { Horizontal = true, Gap = 4 };
        // The charts column takes a 1.4 weight against 1 for the map and records column, so it
        // gets about 58% of the width.
        body.Add(charts, FlexSize.Fill(1.4f)).Add(bottom, FlexSize.Fill());
        Add(body, FlexSize.Fill());
    }

    public override void Show(CareerState? s)
    {
        // A null state returns early and leaves the last figures on screen.
        if (s is null)
        {
            return;
        }
        stats = Functions.Stats(s);

        var legs = stats.Legs;
        overview.Set("career.stats.legs", legs.Count.ToString(Inv));
        overview.Set("career.stats.hours", s.TotalAirborneHours.ToString("0.0", Inv) + "\u00A0h");
        overview.Set("career.stats.distance", Nm(stats.TotalDistanceNm));
        overview.Set("career.stats.earnings", Money(stats.TotalNet));
        overview.Set("career.stats.airports", stats.Airports.Count.ToString(Inv));
        overview.Set("career.stats.countries", stats.Countries.Count.ToString(Inv));
        overview.Set("career.stats.continents", stats.Continents.Count + " / " + CareerStats.AllContinents.Count);
        // With no legs this shows "--" instead of dividing by zero; 7 qualified of 9 legs gives
        // 77.8, shown as "78%".
        overview.Set("career.stats.passRate", legs.Count == 0 ? "--" : (stats.QualifiedLegs * 100.0 / legs.Count).ToString("0", Inv) + "%");

        // The X values come from each leg's Index, not its position in the list.
        score.Points = legs.Select(l => new PointF(l.Index, l.Score)).ToList();
        landing.Points = legs.Select(l => new PointF(l.Index, l.LandingScore)).ToList();
        net.Points = legs.Select(l => new PointF(l.Index, (float)l.Net)).ToList();
        // This is a trailing average over at most 5 legs. At i=2 it skips 0 and takes 3 (legs
        // 0–2). At i=6 it skips 2 and takes 5 (legs 2–6).
        average.Points = legs.Select((l, i) => new PointF(l.Index,
            (float)legs.Skip(Math.Max(0, i - 4)).Take(Math.Min(5, i + 1)).Average(x => x.Net))).ToList();
        // The charts are refreshed only after all four Points lists have been replaced.
        scoreChart.Refresh();
        incomeChart.Refresh();

        mapPanel.TitleRight = UiText.Raw(Tr.F("career.stats.airportsValue", ("value", stats.Airports.Count)));
        // Each record becomes two cells, and the second cell also carries the note.
        records.SetRows(Records(stats).Select(r => new[] { SkCell.Of(r.left), SkCell.Of(r.main, r.note) }));
        DrawMap();
        // The number of record rows depends on the stats, so the layout is measured again.
        InvalidateMeasure();
    }

    /// <summary>
    /// DrawMap returns early until Show has stored stats.
    /// </summary>
    public override void Activated() => DrawMap();

    private static IEnumerable<(string left, string main, string note)> Records(CareerStats st)
    {
        // With an empty history there is a single placeholder row. This also keeps the Best*
        // lookups below from running when there are no legs.
        if (st.Legs.Count == 0)
        {
            yield return (Tr.T("career.stats.empty"), "", "");
            yield break;
        }
        yield return (Tr.T("career.stats.bestScore"), st.BestScore.Score.ToString(Inv), LegLabel(st.BestScore));
        yield return (Tr.T("career.stats.bestLanding"), st.BestLanding.LandingScore.ToString(Inv), LegLabel(st.BestLanding));
        yield return (Tr.T("career.stats.longestLeg"), Nm(st.LongestLeg.DistanceNm), LegLabel(st.LongestLeg));
        yield return (Tr.T("career.stats.bestPay"), Money(st.BestPay.Net), LegLabel(st.BestPay));
        yield return (Tr.T("career.stats.bestStreak"), Tr.F("career.stats.legsValue", ("value", st.BestQualifiedStreak)), "");
        // The top route and top airport rows appear only when their counts are above zero.
        if (st.TopRouteCount > 0)
        {
            yield return (Tr.T("career.stats.topRoute"), st.TopRoute, Tr.F("career.stats.times", ("value", st.TopRouteCount)));
        }
        if (st.TopAirportCount > 0)
        {
            yield return (Tr.T("career.stats.topAirport"), st.TopAirport, Tr.F("career.stats.times", ("value", st.TopAirportCount)));
        }
        yield return (Tr.T("career.stats.continents"), st.Continents.Count == 0 ? "--" : string.Join(" · ", st.Continents.Select(c => Tr.T("career.continent." + c))), "");
        yield return (Tr.T("career.stats.countries"), st.Countries.Count == 0 ? "--" : string.Join(" · ", st.Countries.Select(TitleCase)), "");
    }

    /// <summary>
    /// The name is lowercased first because ToTitleCase leaves all-uppercase words alone, so
    /// "UNITED STATES" becomes "United States". A null name gives an empty string.
    /// </summary>
    private static string TitleCase(string name) => System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase((name ?? "").ToLowerInvariant());

    /// <summary>
    /// This builds "flightNo  dep -&gt; arr  aircraft", with two spaces around the route.
    /// </summary>
    internal static string LegLabel(CareerStatsLeg l) => l.FlightNo + "  " + l.Dep + " -> " + l.Arr + "  " + l.Aircraft;

    private void DrawMap()
    {
        if (stats is null)
        {
            return;
        }
        // The cache is case-insensitive and also keeps null results, so an airport that
        // Functions.Airport cannot resolve is looked up only once.
        var pins = new Dictionary<string, MapView.Pin?>(StringComparer.OrdinalIgnoreCase);
        // A pin's count is fixed on the first call for that code. Airports from stats.Airports are
        // pinned first with their visit counts, and route ends not among them get 0.
        MapView.Pin? Pin(string icao, int count = 0)
        {
            if (pins.TryGetValue(icao, out var hit))
            {
                return hit;
            }
            var airport = Functions.Airport(icao);
            return pins[icao] = airport is null ? null : new MapView.Pin(airport.Latitude, airport.Longitude, icao, count);
        }
        foreach (var pair in stats.Airports)
        {
            Pin(pair.Key, pair.Value);
        }
        // Legs with an empty end are skipped. The key puts the two codes in ordinal order, so
        // flights A→B and B→A share one key, "A|B", and give one edge.
        var edges = stats.Legs
            .Where(l => l.Dep.Length > 0 && l.Arr.Length > 0)
            .GroupBy(l => string.CompareOrdinal(l.Dep, l.Arr) <= 0 ? l.Dep + "|" + l.Arr : l.Arr + "|" + l.Dep)
            .Select(g => ((MapView.Pin?, MapView.Pin?, bool))(Pin(g.First().Dep)!, Pin(g.First().Arr)!, false))
            .ToList();
        map.ShowNetwork(edges);
        // Codes that did not resolve to an airport are cached as null and are left off the map.
        map.ShowPins(pins.Values.Where(p => p is not null));
    }
}
