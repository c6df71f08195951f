/*
 * Shows a panel summarising the current cabin setup: a four-column key/value grid, a table
 * previewing the service schedule, and a hint with a button that opens the cabin setup window.
 * Fill rebuilds every value from CabinSetup.Current and CabinManifest. It runs once in the
 * constructor and again whenever the language, the manifest or the simulation's UI state changes.
 * The grid shows "--" placeholders only until that first Fill.
 */
using System;
using System.Drawing;
using System.Linq;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;
using quadaTro.Controls;

namespace quadaTro.Forms.Pages.Pax
{
    public sealed class CabinSetupSummary : Flex
    {
        private readonly KeyValueGrid grid;
        private readonly SkTable schedule;

        public CabinSetupSummary()
        {
            Gap = 4;
            grid = new KeyValueGrid { Columns = 4, StretchRows = true };
            grid.Add("layout", "pax.setup.layout", "--");
            grid.Add("pax", "pax.setup.passengers", "--");
            grid.Add("bags", "pax.setup.baggage", "--");
            grid.Add("wifi", "pax.setup.wifi", "--");
            grid.Add("ife", "pax.setup.ifeType", "--");
            grid.Add("tier", "pax.setup.tier", "--");
            grid.Add("special", "pax.setup.specialMeals", "--");
            grid.Add("protocol", "pax.setup.protocol", "--");
            schedule = new SkTable();
            schedule.SetColumns(
                new SkColumn("pax.col.service", 0, ContentAlignment.MiddleLeft),
                new SkColumn("pax.col.premium", 0, ContentAlignment.MiddleLeft),
                new SkColumn("pax.col.economy", 0, ContentAlignment.MiddleLeft));

            ScrollStack body = new ScrollStack { Gap = 0, RightPad = 0, BottomPad = 0 };
            body.Add(schedule, FlexSize.Content);
            SkKey edit = Ui.Primary("pax.setup.edit", "CreateOutline", 0);
            edit.Click += (s, e) => WindowManager.Show("cabin-setup");
            var bar = new Flex { Horizontal = true, Gap = 6 };
            bar.Add(new SkLabel { Text = "pax.setup.summaryHint", FontPx = 10, Bold = false, Wrap = true }, FlexSize.Fill(1), 0);
            bar.Add(edit, FlexSize.Content, 0);
            Add(grid, FlexSize.Px(80), 0)
            .Add(new SkDivider { Text = "pax.setup.schedulePreview" }, FlexSize.Px(16), 0)
            .Add(body, FlexSize.Fill(1), 0)
            .Add(bar, FlexSize.Px(27), 0);
            Fill();
            // Labels go through Tr.T at fill time, so a language change needs a full refill.
            Tr.LanguageChanged += (s, e) => Fill();
            CabinManifest.Changed += Fill;
            CabinSim.UiChanged += Fill;
        }

        private void Fill()
        {
            CabinSetup setup = CabinSetup.Current;
            // Counts manifest passengers per cabin name.
            var byCabin = CabinManifest.Passengers.GroupBy(p => p.Cabin).ToDictionary(g => g.Key, g => g.Count());
            // Builds the fare string in fixed F, C, W, Y order, omitting cabins with no
            // passengers: 12 business and 150 economy give "C12 Y150".
            string fare = string.Join(" ", new[] { ("first", "F"), ("business", "C"), ("premium", "W"), ("economy", "Y") }.Where(c => byCabin.ContainsKey(c.Item1)).Select(c => c.Item2 + byCabin[c.Item1]));
            // An empty fare string drops the " · " separator, leaving only the layout code.
            grid.Set("layout", LayoutLibrary.Resolve(setup).Code + (fare.Length > 0 ? " · " + fare : ""));
            grid.Set("pax", setup.Passengers.ToString());
            grid.Set("bags", setup.Baggage + " kg");
            // Wifi, Ife and Tier index fixed arrays without clamping, so they must stay within
            // 0–3, 0–3 and 0–2.
            grid.Set("wifi", Tr.T(new[] { "pax.wifi.none", "pax.wifi.atg", "pax.wifi.ku", "pax.wifi.ka" }[setup.Wifi]));
            grid.Set("ife", Tr.T(new[] { "pax.ife.type.none", "pax.ife.type.overhead", "pax.ife.type.seatback", "pax.ife.type.byod" }[setup.Ife]));
            grid.Set("tier", Tr.T(new[] { "pax.setup.tier.low", "pax.setup.tier.std", "pax.setup.tier.lux" }[setup.Tier]));
            grid.Set("special", setup.SpecialMeals + "%");
            // Protocol is clamped into the table's range: a negative value shows the first entry,
            // an oversized one the last.
            grid.Set("protocol", Tr.T("pax.protocol." + CabinSetupWindow.Protocols[Math.Max(0, Math.Min(CabinSetupWindow.Protocols.Length - 1, setup.Protocol))]));
            // Adds one row per manifest service: its translated name with time text, then the
            // premium menu (true) and the economy menu (false), matching the column order.
            schedule.SetRows(CabinManifest.Services.Select(r => new[] { SkCell.Of(Tr.T("pax.svc." + r.Name), CabinManifest.WhenText(r)), SkCell.Of(CabinManifest.MenuText(r, true)), SkCell.Of(CabinManifest.MenuText(r, false)) }));
        }
    }
}
