/*
 * Shows a flight plan's fuel and weight figures in a three-column key/value grid, and compares the
 * zero-fuel, takeoff and landing weights with their maxima in a five-column table. Display stores
 * the plan, fills the grid and then calls ApplyTexts. ApplyTexts rebuilds the table only from the
 * stored plan field, so it can be rerun without a new plan. Each table row parses the planned and
 * maximum strings to numbers, works out the used percentage and picks a state tag from it.
 */
using System.Globalization;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Plan;

namespace quadaTro.Forms.Pages.Plan
{
    /// <summary>Planned weights measured against the airframe's structural limits.</summary>
    internal sealed class LoadSheetView:Flex
    {
        private readonly KeyValueGrid grid=new KeyValueGrid{Columns=3,CellHeight=36};
        private readonly SkTable margins=new SkTable();
        private FlightPlan plan;

        public LoadSheetView()
        {
            Gap=4;
            // Each of the nine keys is both the row id and the caption argument, and every value
            // starts as "--" until Display fills it.
            foreach(string key in new[]{"routeFuel","blockFuel","passengers","baggageWeight","payload","emptyWeight","zfw","tow","landingWeight"})
                grid.Add(key,key,"--");
            margins.SetColumns(new SkColumn("plan.loadSheet.item",0,System.Drawing.ContentAlignment.MiddleLeft),
                new SkColumn("plan.loadSheet.planned",130,System.Drawing.ContentAlignment.MiddleRight),new SkColumn("plan.loadSheet.max",130,System.Drawing.ContentAlignment.MiddleRight),
                new SkColumn("plan.loadSheet.used",90,System.Drawing.ContentAlignment.MiddleRight),new SkColumn("plan.loadSheet.state",130,System.Drawing.ContentAlignment.MiddleCenter));
            Add(grid,FlexSize.Content).Add(margins,FlexSize.Content);
        }

        public void Display(FlightPlan p)
        {
            plan=p;
            // The null-conditional reads let Display(null) pass null for every field, and the
            // margin rows then show "--".
            grid.Set("routeFuel",p?.RouteFuel);grid.Set("blockFuel",p?.BlockFuel);grid.Set("passengers",p?.Passengers);
            grid.Set("baggageWeight",p?.BaggageWeight);grid.Set("payload",p?.Payload);grid.Set("emptyWeight",p?.EmptyWeight);
            grid.Set("zfw",p?.Zfw);grid.Set("tow",p?.Tow);grid.Set("landingWeight",p?.Lw);
            ApplyTexts();
        }

        public void ApplyTexts()
        {
            margins.SetRows(new[]{Row("zfw",plan?.Zfw,plan?.MaxZfw),Row("tow",plan?.Tow,plan?.MaxTow),Row("landingWeight",plan?.Lw,plan?.MaxLw)});
        }

        private static SkCell[] Row(string key,string value,string max)
        {
            // Both strings go through Number, so unit text is stripped: "62500 kg" reads as 62500.
            double? v=Number(value),m=Number(max);
            string used="--";SkCell state;
            // A missing value or a non-positive maximum skips the division, and both used and
            // state stay "--".
            if(v.HasValue&&m.HasValue&&m.Value>0)
            {
                // Example: planned 61000 against max 62500 gives 0.976, shown as "97.6%" and
                // tagged near with Warn. 62600 gives 1.0016, which is over with Bad. Exactly 1.0
                // is not over but near.
                double ratio=v.Value/m.Value;
                used=ratio.ToString("0.0%",CultureInfo.InvariantCulture);
                state=ratio>1?SkCell.TagOf(Tr.T("plan.loadSheet.over"),Kind.Bad):ratio>.97?SkCell.TagOf(Tr.T("plan.loadSheet.near"),Kind.Warn):SkCell.TagOf(Tr.T("plan.loadSheet.ok"),Kind.Good);
            }
            else state=SkCell.Of("--");
            // The cells follow the column order item, planned, max, used, state, and blank planned
            // or max text shows as "--".
            return new[]{SkCell.Of(Tr.T(key)),SkCell.Of(Or(value)),SkCell.Of(Or(max)),SkCell.Of(used),state};
        }

        private static string Or(string s)=>string.IsNullOrWhiteSpace(s)?"--":s;
        private static double? Number(string s)
        {
            if(string.IsNullOrWhiteSpace(s))return null;
            // Only digits and dots are kept, so "1,234.5 kg" becomes "1234.5". Text with no
            // digits, or with two dots such as "1.2.3", fails to parse and gives null.
            string digits=new string(s.Where(c=>char.IsDigit(c)||c=='.').ToArray());
            return double.TryParse(digits,NumberStyles.Float,CultureInfo.InvariantCulture,out double value)?value:null;
        }
    }
}
