/*
 * Shows one landing analysis as a grid of scores, a grid of formatted details and a table with one
 * row per touchdown. With no analysis it shows an empty-state alert and resets every cell to "--".
 * The constructor builds every control once and seeds each grid cell under its key, so Show only
 * replaces cell text and swaps the table in or out of its panel. The last analysis is kept, so
 * Refresh can re-run Show and repeat the Tr.T lookups inside DetailValues. LandingDetailList
 * reuses DetailKeys and DetailValues, so both views format the details the same way.
 */
using System.Globalization;
using quadaTro.Controls;
using System.Drawing;
using quadaTro.Core.I18n;
using quadaTro.Core.State;

namespace quadaTro.Forms.Pages.Landing;

/// <summary>The landing analysis readout: the score cards, a detail block and one row per touchdown.
/// Built over the stock panel, grid and table controls, so it follows the skin and language like the
/// rest.</summary>
public sealed class LandingAnalysisView : SkElement
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>
    /// These keys serve as both the grid keys and the label keys, and they pair index by index with
    /// the array DetailValues returns. A key added here needs a value at the same position, or the
    /// loop in Show reads past the end of the values.
    /// </summary>
    internal static readonly string[] DetailKeys =
    [
        "airport", "runway", "landing.bounces", "landing.tdLatitude", "landing.tdLongitude",
        "landing.tdAltitude", "landing.wind", "landing.crosswind", "landing.headwind",
        "landing.surface", "autopilot", "landing.maxGlideAngle", "groundSpeed", "airSpeed",
        "landing.aimPoint", "landing.centerline",
    ];
    /// <summary>
    /// Show sets these cells by literal key, so each literal there must stay equal to an entry
    /// here.
    /// </summary>
    static readonly string[] ScoreKeys =
        ["landing.score.attitude", "landing.score.descent", "landing.score.gForce", "landing.score.point", "landing.score.total"];

    readonly bool compact;
    readonly KeyValueGrid scores, details;
    readonly SkPanel touchdownPanel;
    readonly SkTable touchdowns;
    readonly SkAlert empty;
    readonly ScrollStack stack;
    /// <summary>
    /// The analysis last given to Show, null included, which Refresh redraws.
    /// </summary>
    LandingAnalysis shown;

    public LandingAnalysisView(bool compact = false)
    {
        this.compact = compact;
        // Compact mode gives 3 columns, 14 px values and 42 px cells (38 + 4); the full layout
        // gives 5 columns, 18 px values and 48 px cells.
        scores = new KeyValueGrid { Columns = compact ? 3 : 5, ValuePx = compact ? 14f : 18f,
                                    CellHeight = 38f + (compact ? 4 : 10) };
        // Every cell must exist before Show calls Set on it, so each key is added up front with a
        // "--" value.
        foreach (var k in ScoreKeys) scores.Add(k, k, "--");
        details = new KeyValueGrid { Columns = compact ? 2 : 3 };
        foreach (var k in DetailKeys) details.Add(k, k, "--");
        touchdowns = new SkTable();
        var center = ContentAlignment.MiddleCenter;
        // In compact mode the vertical-speed header carries "(fpm)" because the row values drop
        // their unit there.
        touchdowns.SetColumns(new[]
        {
            new SkColumn(UiText.Raw(""), 34f, ContentAlignment.MiddleLeft),
            new SkColumn(compact ? UiText.From(() => Tr.T("verticalSpeed") + " (fpm)") : "verticalSpeed", 0f, center),
            new SkColumn(UiText.From(() => Tr.T("gForce")), 0f, center),
            new SkColumn("pitch", 0f, center), new SkColumn("bank", 0f, center),
            new SkColumn("sideslip", 0f, center),
        });
        touchdownPanel = new SkPanel { Title = "landing.touchdowns" };
        empty = new SkAlert
        {
            Kind = Kind.Normal, Icon = "TrendingDownOutline",
            Title = "landing.none.title", Text = "landing.none.text",
        };
        // The alert comes first, so when it is visible it sits above the "--" score and detail
        // panels.
        stack = new ScrollStack { Gap = 4f }
            .Add(empty, FlexSize.Content)
            .Add(new SkPanel { Title = "landing.scores", Content = scores }, FlexSize.Content)
            .Add(new SkPanel { Title = "landing.analysis", Content = details }, FlexSize.Content)
            .Add(touchdownPanel, FlexSize.Content);
        AddChild(stack);
        // Starts in the empty state: alert visible, every cell "--" and no table.
        Show(null);
    }

    /// <summary>
    /// Lets a host replace the default empty-state wording.
    /// </summary>
    public UiText EmptyTitle { get => empty.Title; set => empty.Title = value; }
    public UiText EmptyText { get => empty.Text; set => empty.Text = value; }

    /// <summary>
    /// The scroll stack fills the whole element.
    /// </summary>
    protected override void ArrangeOverride(SizeF size) => stack.Arrange(new RectangleF(PointF.Empty, size));

    public void Refresh() => Show(shown);

    /// <summary>The formatted detail rows, in <see cref="DetailKeys"/> order.</summary>
    internal static string[] DetailValues(LandingAnalysis a) => new[]
    {
        a.Airport, a.Runway, a.Bounces.ToString(Inv),
        a.TouchdownLatitude.ToString("0.00000", Inv), a.TouchdownLongitude.ToString("0.00000", Inv),
        a.TouchdownAltitudeFeet.ToString("0", Inv) + " ft",
        a.WindDirection.ToString("000", Inv) + " / " + a.WindSpeed.ToString("00", Inv),
        a.Crosswind.HasValue ? (a.Crosswind.Value >= 0 ? "R " : "L ") + Math.Abs(a.Crosswind.Value).ToString("0", Inv) + " kt" : "--",
        a.Headwind.HasValue ? (a.Headwind.Value >= 0 ? "H " : "T ") + Math.Abs(a.Headwind.Value).ToString("0", Inv) + " kt" : "--",
        Tr.T("landing.surface." + Math.Max(0, Math.Min(3, a.RunwaySurface))),
        Tr.T(a.Autopilot ? "landing.autopilotOn" : "landing.autopilotOff"),
        a.MaxGlideAngle.HasValue ? a.MaxGlideAngle.Value.ToString("0.0", Inv) + "°" : "--",
        a.GroundSpeed.ToString("0", Inv) + " kt", a.IndicatedAirspeed.ToString("0", Inv) + " kt",
        a.DistanceFromAimingPoint.HasValue ? a.DistanceFromAimingPoint.Value.ToString("+0;-0;0", Inv) + " m" : "--",
        a.CenterlineOffset.HasValue ? (a.CenterlineOffset.Value >= 0 ? "R " : "L ") + Math.Abs(a.CenterlineOffset.Value).ToString("0.0", Inv) + " m" : "--",
    };

    /// <summary>
    /// Records the analysis for Refresh, then fills either the empty state or every cell and the
    /// touchdown rows.
    /// </summary>
    public void Show(LandingAnalysis a)
    {
        shown = a;
        empty.Visible = a == null;
        if (a == null)
        {
            foreach (var k in ScoreKeys) scores.Set(k, "--");
            foreach (var k in DetailKeys) details.Set(k, "--");
            // Removing the table keeps rows from an earlier analysis from staying on screen.
            touchdownPanel.Content = null;
            // The panel content changes height, so layout must be measured again.
            InvalidateMeasure();
            return;
        }
        scores.Set("landing.score.attitude", a.AttitudeScore.ToString(Inv));
        scores.Set("landing.score.descent", a.DescentRateScore.ToString(Inv));
        scores.Set("landing.score.gForce", a.GForceScore.ToString(Inv));
        // A point score of 0 with no aiming-point distance shows "--" rather than "0".
        // LandingScoreStrip applies the same rule.
        scores.Set("landing.score.point",
            a.DistanceFromAimingPoint.HasValue || a.TouchdownPointScore > 0
                ? a.TouchdownPointScore.ToString(Inv) : "--");
        scores.Set("landing.score.total", a.CombinedScore.ToString(Inv));

        // values[i] belongs to DetailKeys[i]. For example, Crosswind -7.4 gives "L 7 kt", Headwind
        // null gives "--", wind 40° at 5 gives "040 / 05", an aiming distance of 12.4 gives "+12
        // m", and RunwaySurface 5 is clamped to landing.surface.3.
        var values = DetailValues(a);
        for (var i = 0; i < DetailKeys.Length; i++) details.Set(DetailKeys[i], values[i]);

        // With zero touchdowns the array is empty, and the panel still gets the table, now with no
        // rows.
        var rows = new SkCell[a.Touchdowns.Count][];
        for (var i = 0; i < a.Touchdowns.Count; i++)
        {
            var t = a.Touchdowns[i];
            // Touchdowns are labelled from TD1. A vertical speed of -182.6 shows as "-183" in
            // compact mode and "-183 fpm" otherwise.
            rows[i] = new[]
            {
                SkCell.Of("TD" + (i + 1)),
                SkCell.Of(t.VerticalSpeedFpm.ToString("0", Inv) + (compact ? "" : " fpm")),
                SkCell.Of(t.GForce.ToString("0.00", Inv)),
                SkCell.Of(t.Pitch.ToString("0.0", Inv) + "°"),
                SkCell.Of(t.Bank.ToString("0.0", Inv) + "°"),
                SkCell.Of(t.Sideslip.ToString("0.0", Inv) + "°"),
            };
        }
        touchdowns.SetRows(rows);
        // The table goes back in only here, after the null branch may have removed it.
        touchdownPanel.Content = touchdowns;
        InvalidateMeasure();
    }
}
