/*
 * Paints five score cards in one 56 px row: four equal part cards and a wider total card. Show
 * copies the scores into a five-slot nullable array, or clears it, and then only repaints, because
 * the height never changes. Draw splits the width by weight, and DrawCard renders the label, the
 * number with "/ 100" and, for a total that has a value, a MoodFace image. A null slot draws "--"
 * with no suffix or face, which is how the strip appears before any analysis exists.
 */
using System.Drawing;
using System.Globalization;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.State;

namespace quadaTro.Forms.Pages.Landing;

/// <summary>The five landing scores: attitude, descent rate, G load, point and total, each a card, the
/// total card wider and carrying a mood face. Needs no analysis, so it is shown before the first landing.</summary>
internal sealed class LandingScoreStrip : SkElement
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    static readonly string[] Keys =
        ["landing.score.attitude", "landing.score.descent", "landing.score.gForce", "landing.score.point", "landing.score.total"];
    /// <summary>
    /// A part card is 1.8 width units and the total 2.8, so the total is about 1.56 times as wide.
    /// </summary>
    const float Gap = 6f, Pad = 8f, Radius = 6f, PartWeight = 1.8f, TotalWeight = 2.8f;

    /// <summary>
    /// Slot i holds the score for Keys[i]; null means no value to show.
    /// </summary>
    readonly int?[] scores = new int?[5];

    public void Show(LandingAnalysis a)
    {
        if (a == null)
        {
            for (var i = 0; i < scores.Length; i++) scores[i] = null;
        }
        else
        {
            scores[0] = a.AttitudeScore;
            scores[1] = a.DescentRateScore;
            scores[2] = a.GForceScore;
            // No aiming distance together with a score of 0 leaves the slot null, matching the
            // "--" in LandingAnalysisView.
            scores[3] = a.DistanceFromAimingPoint.HasValue || a.TouchdownPointScore > 0 ? a.TouchdownPointScore : null;
            scores[4] = a.CombinedScore;
        }
        InvalidateVisual();
    }

    protected override SizeF MeasureOverride(SizeF available) => new(available.Width, 56f);

    protected override void Draw(SkCanvas c)
    {
        // Example: at 600 px wide, (600 - 24) / (1.8 × 4 + 2.8) = 57.6 per unit, so each part card
        // is 103.68 px and the total 161.28 px.
        var unit = (Bounds.Width - Gap * (Keys.Length - 1)) / (PartWeight * (Keys.Length - 1) + TotalWeight);
        var x = 0f;
        for (var i = 0; i < Keys.Length; i++)
        {
            var total = i == Keys.Length - 1;
            var w = unit * (total ? TotalWeight : PartWeight);
            DrawCard(c, new RectangleF(x, 0, w, Bounds.Height), ((UiText)Keys[i]).Resolve(), scores[i], total);
            x += w + Gap;
        }
    }

    void DrawCard(SkCanvas c, RectangleF r, string label, int? score, bool total)
    {
        if (total) SkPaint.Cap(c, r, Radius);
        else SkPaint.Screen(c, r, Radius);
        var faced = total && score.HasValue;
        // When the total has a score, 44 px on the right are held back for the 40 px face and its
        // spacing.
        var text = r.Width - Pad * 2 - (faced ? 40f + 4f : 0f);
        var label1 = total ? SkFonts.Ui(10f, true) : SkFonts.Ui(9f, true);
        var left = new SkTextStyle(ContentAlignment.MiddleLeft, false, false);
        var (fitted, sizeF) = SkText.Fit(label, label1, text);
        c.DrawText(fitted, sizeF, total ? Theme.Text : Theme.TextDim, new RectangleF(r.X + Pad, r.Y + 6f, text, 14f), left);

        var value = score?.ToString(Inv) ?? "--";
        var digit = SkFonts.Ui(total ? 24f : 18f, true);
        var digits = MeasureText(value, digit);
        // The number sits 6 px above the card bottom, in a box 2 px wider than its measured text
        // so the suffix can start right after it.
        var at = new RectangleF(r.X + Pad, r.Bottom - 6f - digits.Height, digits.Width + 2f, digits.Height);
        c.DrawText(value, digit, total ? Theme.Accent : Theme.Text, at, left);
        // The "/ 100" suffix and the face are drawn only for a real score; the face appears only
        // on the total card.
        if (score.HasValue)
        {
            var unit1 = SkFonts.Ui(9f, true);
            var unitH = MeasureText("/ 100", unit1).Height;
            c.DrawText("/ 100", unit1, Theme.TextDim, new RectangleF(at.Right + 2f, at.Bottom - unitH - 2f, 40f, unitH), left);
            if (faced)
                MoodFace.Draw(c, new RectangleF(r.Right - Pad - 40f, r.Y + (r.Height - 40f) / 2f, 40f, 40f), score.Value);
        }
    }
}
