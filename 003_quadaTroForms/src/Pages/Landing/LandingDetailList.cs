/*
 * Flattens a landing analysis into blocks that are painted straight onto the canvas. Each detail
 * key gets a one-row block with its value, and each touchdown measure gets a titled block with one
 * indented sub-row per touchdown. Show rebuilds the block list; MeasureOverride sums the block
 * heights and gaps, and Draw walks the same list, so both rely on Block.Height. Values come from
 * LandingAnalysisView.DetailValues and titles are resolved only while drawing. With no analysis
 * the list is empty and measures zero high.
 */
using System.Globalization;
using quadaTro.Controls;
using System.Drawing;
using quadaTro.Core.I18n;
using quadaTro.Core.State;

namespace quadaTro.Forms.Pages.Landing;

/// <summary>The touchdown analysis as a label/value list: one row for each flight fact, then, for
/// every measure taken at touchdown, one row per touchdown. Drawn directly rather than through a table,
/// so the per-touchdown rows can sit in a tree column of their own.</summary>
internal sealed class LandingDetailList : SkElement
{
    /// <summary>
    /// RowH is the height of every row, header or sub-row; Indent is where the tree tick starts.
    /// </summary>
    const float RowH = 22f, Gap = 4f, Pad = 8f, Indent = 14f, Radius = 5f;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>
    /// Each entry becomes one block: its title key and the formatter applied to every touchdown.
    /// </summary>
    static readonly (string Title, Func<TouchdownSample, string> Value)[] Groups =
    [
        ("landingAnalysisDescentRate", t => t.VerticalSpeedFpm.ToString("0", Inv) + " fpm"),
        ("landingAnalysisGForce", t => t.GForce.ToString("0.00", Inv) + " G"),
        ("landingAnalysisPitchAngle", t => t.Pitch.ToString("0.0", Inv) + "°"),
        ("landingAnalysisBankAngle", t => t.Bank.ToString("0.0", Inv) + "°"),
        ("landingAnalysisSideslipAngle", t => t.Sideslip.ToString("0.0", Inv) + "°"),
    ];

    readonly List<Block> blocks = new();
    /// <summary>
    /// Kept so Refresh can rebuild the blocks, for instance to pick up the translated strings
    /// inside DetailValues.
    /// </summary>
    LandingAnalysis shown;

    public void Show(LandingAnalysis a)
    {
        shown = a;
        blocks.Clear();
        if (a != null)
        {
            var values = LandingAnalysisView.DetailValues(a);
            // A null or empty value, such as a missing airport name, shows as "--".
            for (var i = 0; i < LandingAnalysisView.DetailKeys.Length; i++)
                blocks.Add(new Block { Title = LandingAnalysisView.DetailKeys[i],
                                       Value = string.IsNullOrEmpty(values[i]) ? "--" : values[i] });
            foreach (var g in Groups)
            {
                var rows = new List<(string, string)>();
                for (var i = 0; i < a.Touchdowns.Count; i++)
                    rows.Add(("TD" + (i + 1), g.Value(a.Touchdowns[i])));
                // With no touchdowns, each group still gets one "TD1 --" row, so no block is left
                // with only its title.
                if (rows.Count == 0) rows.Add(("TD1", "--"));
                blocks.Add(new Block { Title = g.Title, Rows = rows });
            }
        }
        InvalidateMeasure();
        // The block count and heights may change, so both layout and painting are invalidated.
        InvalidateVisual();
    }

    public void Refresh() => Show(shown);

    protected override SizeF MeasureOverride(SizeF available)
    {
        var h = 0f;
        // Worked example: 16 detail blocks at 22 px plus 5 groups with 2 touchdowns each at 66 px
        // gives 682; the 20 gaps between the 21 blocks add 80, for a total of 762.
        foreach (var b in blocks) h += b.Height;
        if (blocks.Count > 0) h += Gap * (blocks.Count - 1);
        return new SizeF(available.Width, h);
    }

    protected override void Draw(SkCanvas c)
    {
        var font = SkFonts.Ui(10f, true);
        var value = SkFonts.Ui(11f, true);
        var left = new SkTextStyle(ContentAlignment.MiddleLeft, false, false);
        var right = new SkTextStyle(ContentAlignment.MiddleRight, false, false);
        var w = Bounds.Width;
        var y = 0f;
        foreach (var b in blocks)
        {
            // Each block gets a rounded background exactly as tall as its rows.
            var rect = new RectangleF(0, y, w, b.Height);
            SkPaint.Screen(c, rect, Radius);
            // Resolving here, not in Show, makes translation keys follow the current language on
            // every paint.
            var title = b.Title.Resolve();
            if (b.Rows == null)
            {
                // A single-row block puts its label in the left half and right-aligns its value in
                // the rectangle that spans the right two-thirds.
                c.DrawText(title, font, Theme.TextDim, new RectangleF(8f, y, w / 2f, RowH), left);
                c.DrawText(b.Value, value, Theme.Text, new RectangleF(w / 3f, y, w * 2f / 3f - 8f, RowH), right);
            }
            else
            {
                c.DrawText(title, font, Theme.TextDim, new RectangleF(8f, y, w - 16f, RowH), left);
                for (var i = 0; i < b.Rows.Count; i++)
                {
                    // Sub-row i starts one row below the header; each sub-row gets a separator
                    // line at its top and a 5 px tick at mid-height, with its label beyond the
                    // tick.
                    var ly = y + RowH * (i + 1);
                    c.DrawLine(8f, ly, w - 8f, ly, Theme.Lowlight, 1f);
                    c.DrawLine(Indent, ly + RowH / 2f, Indent + 5f, ly + RowH / 2f, Theme.TextDim, 1f);
                    c.DrawText(b.Rows[i].Item1, font, Theme.TextDim, new RectangleF(Indent + 8f, ly, 60f, RowH), left);
                    c.DrawText(b.Rows[i].Item2, value, Theme.Text, new RectangleF(w / 3f, ly, w * 2f / 3f - 8f, RowH), right);
                }
            }
            // Must advance by the same height and gap that MeasureOverride adds, or blocks
            // overflow the measured size.
            y += b.Height + Gap;
        }
    }

    sealed class Block
    {
        /// <summary>A translation key (resolved at draw time, so it follows the language) or literal text.</summary>
        public UiText Title;
        public string Value;
        public List<(string, string)> Rows;
        /// <summary>
        /// One header row plus the sub-rows: 3 touchdowns give 22 × 4 = 88.
        /// </summary>
        public float Height => RowH * (1 + (Rows?.Count ?? 0));
    }
}
