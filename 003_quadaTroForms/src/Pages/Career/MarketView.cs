/*
 * Builds a career screen that lists airline offers from the store, filters them by search text and
 * three dropdowns, shows the selected offer with an agency-fee slider and an apply button, and
 * lists the player's applications with an accept button. Show refreshes the dropdown options and
 * then calls Filter. Filter rebuilds the offer rows and restores the selection, then calls
 * ShowDetail, which fills the detail grid, caps the slider, writes the notes and sets the apply
 * button state. The shown and apps lists back the row indices of the two tables, so each must be
 * replaced together with its table's rows.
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

namespace quadaTro.Forms.Pages.Career {
    /// <summary>Airline market: find a new company, apply, manage applications.</summary>
    public sealed class MarketView : CareerView {
        readonly SkTextBox search;
        readonly SkSelect stars;
        readonly SkSelect region;
        readonly SkSelect type;
        readonly SkTable offers;
        readonly SkTable applications;
        readonly KeyValueGrid detail;
        readonly SkSlider agency;
        readonly SkLabel agencyText;
        readonly SkLabel note;
        readonly SkKey apply;
        readonly SkPanel detailPanel;
        readonly SkPanel applicationsPanel;

        /// <summary>
        /// Holds the offers in the same order as the offers table rows, so a row index from
        /// RowSelected indexes straight into this list.
        /// </summary>
        List<AirlineOffer> shown = new List<AirlineOffer>();
        /// <summary>
        /// Holds the applications in the same order as the applications table rows, newest first;
        /// the accept-button handler finds its target by row index here.
        /// </summary>
        List<MarketApplication> apps = new List<MarketApplication>();
        /// <summary>
        /// Holds the region and type options without the leading "all" entry, so dropdown index i
        /// maps to regions[i - 1] or types[i - 1].
        /// </summary>
        List<string> regions = new List<string>();
        List<string> types = new List<string>();
        /// <summary>
        /// The offer shown in the detail panel, or null when the list is empty or a row outside the
        /// list is reported; Filter carries it across refreshes by Id.
        /// </summary>
        AirlineOffer selected;
        /// <summary>
        /// Set while Show replaces dropdown options so their SelectedChanged events do not run
        /// Filter before regions and types match the new options.
        /// </summary>
        bool syncing;

        public MarketView(CareerFunctions functions, CareerStore store) : base(functions, store) {
            search = new SkTextBox { Placeholder = "career.searchAirlinePlaceholder" };
            search.TextChanged += (s, e) => Filter();
            SkKey reset = Ui.Button("career.reset", "RefreshOutline");
            // The lambda uses stars, region and type, which are assigned below; that works because
            // it only runs on a click after construction. Index 0 is the "all" entry of each
            // dropdown, and the last Filter call makes one pass with all four filters cleared.
            reset.Click += (s, e) => { search.Text = ""; stars.SelectedIndex = region.SelectedIndex = type.SelectedIndex = 0; Filter(); };
            stars = new SkSelect();
            region = new SkSelect();
            type = new SkSelect();
            foreach (SkSelect dropdown in new[] { stars, region, type })
                dropdown.SelectedChanged += (s, i) => { if (!syncing) Filter(); };
            Flex filters = new Flex { Horizontal = true, Gap = 6 };
            filters.Add(search, FlexSize.Fill(1), 26).Add(reset, FlexSize.Content, 27);
            Flex dropdowns = new Flex { Horizontal = true, Gap = 6 };
            dropdowns.Add(stars, FlexSize.Fill(1), 0).Add(region, FlexSize.Fill(1), 0).Add(type, FlexSize.Fill(1), 0);

            offers = new SkTable { SelectableRows = true };
            offers.SetColumns(new SkColumn("career.marketAirline"),
                new SkColumn("career.airlineStars", -1),
                new SkColumn("career.pay", -1, ContentAlignment.MiddleRight), new SkColumn("career.requirement", 96));
            // A row of -1 or past the end clears the selection, and ShowDetail then disables the
            // apply button.
            offers.RowSelected += row => { selected = row >= 0 && row < shown.Count ? shown[row] : null; ShowDetail(); };
            ScrollStack offerList = new ScrollStack { Gap = 0 };
            offerList.Add(offers, FlexSize.Content);
            Flex left = new Flex { Gap = 6 };
            left.Add(filters, FlexSize.Px(26), 0).Add(dropdowns, FlexSize.Px(26), 0).Add(offerList, FlexSize.Fill(1), 0);
            SkPanel leftPanel = new SkPanel { Title = "career.market", TitleRight = "career.marketHint", Content = left };

            // These keys must match the keys that ShowDetail passes to detail.Set.
            detail = Grid(2, "career.pay", "career.airlineFlightCount", "career.requirement", "career.typeRatings", "career.homeBase", "career.airlineStars");
            // The maximum stays 0 until ShowDetail sets it from the player's balance.
            agency = new SkSlider { Minimum = 0, Maximum = 0 };
            agency.ValueChanged += (s, v) => ShowAgency();
            agencyText = Ui.Muted(UiText.Raw(""), 10, true);
            note = Ui.Muted(UiText.Raw(""), 10, true);
            apply = Ui.Primary("career.apply", "SendOutline");
            apply.Click += async (s, e) => {
                if (selected == null) return;
                // Fee is read before the await, so the amount sent is the one the slider showed at
                // click time.
                double fee = Fee;
                await Run(apply, () => Functions.ApplyAsync(selected, fee));
            };
            Flex agencyRow = new Flex { Horizontal = true, Gap = 6 };
            agencyRow.Add(new SkLabel { Text = "career.agency", FontPx = 10 }, FlexSize.Content, 18).Add(agency, FlexSize.Fill(1), 20);
            Flex right = new Flex { Gap = 6 };
            right.Add(detail, FlexSize.Content, 0).Add(agencyRow, FlexSize.Px(22), 0)
                .Add(agencyText, FlexSize.Content, 0).Add(note, FlexSize.Content, 0)
                .Add(apply, FlexSize.Px(27), 0);
            detailPanel = new SkPanel { Title = "career.application", Content = right };

            applications = new SkTable();
            applications.SetColumns(new SkColumn("career.marketAirline"),
                new SkColumn(UiText.Raw(""), -1, ContentAlignment.MiddleCenter)); // the accept button sits in the status column
            applications.CellButtonClick += async (row, col) => {
                if (row < 0 || row >= apps.Count) return;
                MarketApplication target = apps[row];
                CareerState current = Save;
                // A fine is only computed while the player has an active company; otherwise the
                // confirmation shows a fine of 0.
                double breakFine = current != null && !string.IsNullOrEmpty(current.ActiveCompanyId)
                    ? CareerEngine.ContractBreakFine(current) : 0;
                if (Dialogs.Confirm(Tr.T("career.acceptContract"),
                        Tr.F("career.market.signConfirm", ("airline", target.AirlineName), ("fine", Money(breakFine))),
                        owner: FindForm()))
                    await Functions.AcceptApplicationAsync(target.Id);
            };
            ScrollStack appLists = new ScrollStack { Gap = 0 };
            appLists.Add(applications, FlexSize.Content);
            applicationsPanel = new SkPanel { Title = "career.myApplications", Content = appLists };

            Flex midCol = new Flex { Gap = 4 };
            midCol.Add(detailPanel, FlexSize.Content, 0).Add(applicationsPanel, FlexSize.Fill(1), 0);
            Flex row = new Flex { Horizontal = true, Gap = 4 };
            row.Add(leftPanel, FlexSize.Fill(1.8f), 0).Add(midCol, FlexSize.Fill(1), 0);
            Add(row, FlexSize.Fill(1), 0);
        }

        /// <summary>
        /// Each slider step costs 500, so a slider value of 3 gives a fee of 1500; ShowDetail
        /// divides by the same 500 to find the slider maximum.
        /// </summary>
        double Fee => agency.Value * 500.0;

        public override void Show(CareerState s) {
            if (s == null) return;
            IReadOnlyList<AirlineOffer> all = Store.Offers;
            syncing = true;
            // Blank regions and types are dropped, duplicates are merged and the result is sorted,
            // so the dropdown order stays stable between calls.
            List<string> newRegions = all.Select(o => o.Region).Where(r => r.Length > 0).Distinct().OrderBy(r => r).ToList();
            List<string> newTypes = all.Select(o => o.Type).Where(t => t.Length > 0).Distinct().OrderBy(t => t).ToList();
            // Options are only rebuilt when the region or type set changes, or on the first call
            // when stars has no options yet. Rebuilding resets every dropdown to index 0, so
            // skipping it keeps the user's filters across refreshes.
            if (!newRegions.SequenceEqual(regions) || !newTypes.SequenceEqual(types) || stars.Options.Count == 0) {
                regions = newRegions;
                types = newTypes;
                // Index 0 is "all" and indices 1 to 5 show that many stars, so Filter can compare
                // SelectedIndex directly with an offer's tier.
                stars.SetOptions(new UiText[] { "career.allStars" }.Concat(Enumerable.Range(1, 5).Select(i => UiText.Raw(Stars(i)))), 0);
                region.SetOptions(new UiText[] { "career.allRegions" }.Concat(regions.Select(UiText.Raw)), 0);
                type.SetOptions(new UiText[] { "career.allTypes" }.Concat(types.Select(UiText.Raw)), 0);
            }
            syncing = false;
            Filter();
            // Newest applications come first; AppliedAt decides the order and the row index used
            // by the accept button.
            apps = s.MarketApplications.OrderByDescending(a => a.AppliedAt).ToList();
            applicationsPanel.TitleRight = UiText.Raw(Tr.F("career.applicationCount",
                ("used", CareerEngine.ActiveApplications(s)), ("limit", s.MarketApplicationLimit)));
            // Only accepted applications get a clickable accept button in the status column; every
            // other status gets a tag from StatusTag.
            applications.SetRows(apps.Select(a => new[] {
                SkCell.Of(a.AirlineName + "  " + a.HireChance.ToString("0", Inv) + "%"),
                a.Status == "accepted" ? SkCell.ButtonOf(Tr.T("career.acceptContract"), Kind.Primary, null)
                                       : StatusTag(a) }));
        }

        /// <summary>
        /// Returns a progress cell filled to percent / 100. For example, 72 gives a fill of 0.72
        /// with the Success kind, 30 gives Primary and 0 gives Muted.
        /// </summary>
        static SkCell Chance(double percent) => SkCell.ProgressOf((float)(percent / 100.0),
            percent.ToString("0", Inv) + "%", percent >= 50 ? Kind.Success : percent > 0 ? Kind.Primary : Kind.Muted);

        static SkCell StatusTag(MarketApplication a) {
            switch (a.Status) {
                // A pending application that paid an agency fee is labelled as expedited.
                case "pending": return SkCell.TagOf(Tr.T(a.AgencyFee > 0 ? "career.app.expedited" : "career.app.pending"), Kind.Info);
                case "accepted": return SkCell.TagOf(Tr.T("career.app.accepted"), Kind.Success);
                case "signed": return SkCell.TagOf(Tr.T("career.app.signed"), Kind.Primary);
                case "left": return SkCell.TagOf(Tr.T("career.app.left"), Kind.Muted);
                // A rejection caused by signing with another airline is shown as a muted
                // "withdrawn" tag instead of a danger-coloured rejection.
                case "rejected": return SkCell.TagOf(Tr.T(a.WithdrawnBySigning ? "career.app.withdrawn" : "career.app.rejected"),
                    a.WithdrawnBySigning ? Kind.Muted : Kind.Danger);
                // Any status not listed above is shown as its raw text.
                default: return SkCell.Of(a.Status);
            }
        }

        void Filter() {
            CareerState s = Save;
            if (s == null) return;
            string query = (search.Text ?? "").Trim();
            // The current employer is never listed. An empty query matches every offer; otherwise
            // the query must appear, ignoring case, in the name, code, fleet or any hub.
            IEnumerable<AirlineOffer> rows = Store.Offers.Where(o => o.Id != s.ActiveCompanyId)
                .Where(o => query.Length == 0 || o.Name.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0
                    || o.Code.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0
                    || o.Fleet.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0
                    || o.Hubs.Any(h => h.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0));
            // Because of the star option order, a selected index of 2 keeps only offers with tier
            // 2.
            if (stars.SelectedIndex > 0) rows = rows.Where(o => o.Tier == stars.SelectedIndex);
            if (region.SelectedIndex > 0) rows = rows.Where(o => o.Region == regions[region.SelectedIndex - 1]);
            if (type.SelectedIndex > 0) rows = rows.Where(o => o.Type == types[type.SelectedIndex - 1]);
            // Offers are sorted by tier first, then by name.
            shown = rows.OrderBy(o => o.Tier).ThenBy(o => o.Name).ToList();
            offers.SetRows(shown.Select(o => new[] {
                SkCell.Of(o.Name, o.Code), SkCell.Of(Stars(o.Tier)), SkCell.Of(Money(o.PayHr)), Chance(CareerEngine.MissingLicense(s, o) ? 0 : o.HireChance) }));
            // The previous selection is kept if its Id is still listed; otherwise the first row is
            // chosen, and an empty list gives row -1.
            if (selected != null) selected = shown.FirstOrDefault(o => o.Id == selected.Id);
            if (selected == null && shown.Count > 0) selected = shown[0];
            offers.SelectedRow = selected == null ? -1 : shown.IndexOf(selected);
            ShowDetail();
        }

        void ShowDetail() {
            CareerState s = Save;
            AirlineOffer o = selected;
            detailPanel.Title = o == null ? (UiText)"career.application" : UiText.Raw(o.Name);
            if (s == null || o == null) { apply.Enabled = false; return; }
            bool locked = CareerEngine.MissingLicense(s, o);
            detail.Set("career.pay", Money(o.PayHr) + " / h");
            detail.Set("career.airlineFlightCount", o.ContractLegs.ToString(Inv));
            detail.Set("career.requirement", locked ? "0%" : o.HireChance.ToString("0", Inv) + "%");
            detail.Set("career.typeRatings", o.FleetTypeRatings.Count > 0 ? string.Join(" / ", o.FleetTypeRatings) : "--");
            detail.Set("career.homeBase", o.Hubs.Count == 0 ? "--" : o.Hubs[0] + (o.Hubs.Count > 1 ? "  +" + (o.Hubs.Count - 1) : ""));
            detail.Set("career.airlineStars", Stars(o.Tier));
            // The slider allows only whole 500 steps of money not owed as training debt. For
            // example, a balance of 3200 with a debt of 1000 gives floor(2200 / 500) = 4 steps, so
            // a fee of up to 2000.
            int max = (int)Math.Floor(Math.Max(0, s.Balance - s.TrainingDebt) / 500.0);
            // An application counts as open while it is pending or accepted; rejected, signed or
            // left applications allow a new application.
            bool applied = s.MarketApplications.Any(a => a.AirlineId == o.Id && (a.Status == "pending" || a.Status == "accepted"));
            agency.Maximum = max;
            // The value is lowered to fit the new maximum before ShowAgency reads Fee, so the fee
            // shown never exceeds what the player can afford.
            if (agency.Value > max) agency.Value = max;
            agency.Enabled = max > 0 && !applied;
            ShowAgency();
            List<string> lines = new List<string>();
            if (locked) lines.Add(Tr.F("career.market.missingLicense", ("name", o.Name), ("ratings", string.Join(" / ", o.SupportedTrainingRatings))));
            // The break-fine notes only apply while the player is employed; an unfinished contract
            // adds a line with its completion and the fine factor that completion gives.
            if (!string.IsNullOrEmpty(s.ActiveCompanyId)) {
                double fine = CareerEngine.ContractBreakFine(s);
                lines.Add(fine > 0 ? Tr.F("career.market.breakFine", ("fine", Money(fine))) : Tr.T("career.market.noBreakFine"));
                double done = CareerEngine.ContractCompletion(s);
                if (done < 1) lines.Add(Tr.F("career.market.breakFineFactor",
                    ("pct", (done * 100).ToString("0", Inv) + "%"), ("factor", (CareerRules.BreakFineFactor(done) * 100).ToString("0", Inv) + "%")));
                if (s.TrainingDebt > 0) lines.Add(Tr.T("career.market.debtBlocksSwitch"));
            }
            note.Text = UiText.Raw(string.Join("\n", lines));
            // If several labels could apply, "applied" takes priority over the missing-licence
            // label.
            apply.Text = applied ? "career.app.applied" : locked ? "career.market.needLicense" : "career.apply";
            // Applying also needs the number of active applications to be below the player's
            // application limit.
            apply.Enabled = !applied && !locked && CareerEngine.ActiveApplications(s) < s.MarketApplicationLimit;
            // The number of note lines changes between offers, so the layout is measured again.
            InvalidateMeasure();
        }

        /// <summary>
        /// The hire-chance bonus shown is Fee / 100, so a fee of 1500 shows 15. The limit shown is
        /// the balance minus training debt, never below 0.
        /// </summary>
        void ShowAgency() {
            // Keep: never wrap inside a figure.
            string Keep(string t) => t.Replace(" ", "\u00A0");
            CareerState s = Save;
            if (s == null) return;
            agencyText.Text = UiText.Raw(Money(Fee) + "   "
                + Keep(Tr.F("career.hireChanceBonus", ("value", (Fee / 100.0).ToString("0", Inv))))
                + "   " + Keep(Tr.F("career.netWorthLimit", ("value", Money(Math.Max(0, s.Balance - s.TrainingDebt))))));
        }
    }
}
