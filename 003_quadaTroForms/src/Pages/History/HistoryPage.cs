/*
 * Lists flight log records under a filter tab. With a record selected, it shows that record's
 * score breakdown, landing analysis, passenger view and route map. With nothing selected, the map
 * instead pins every airport in the filtered records with a visit count. Rebuild recomputes the
 * filtered list when the store's Records change, when the filter tab changes or when the license
 * changes, and it tries to keep the same flight selected. ShowSelection is the shared refresh used
 * by the list's selection event, the score toggle and ApplyTexts. The nested Columns layout
 * decides when the page is narrow and then folds the map away, moving its buttons onto the score
 * panel.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using quadaTro.Core.I18n;
using quadaTro.Core.State;
using quadaTro.Core.Threading;
using quadaTro.Forms.Pages.Flight;
using quadaTro.Forms.Pages.Landing;
using quadaTro.Forms.Pages.Pax;
using quadaTro.Functions.History;

namespace quadaTro.Forms.Pages.History
{
    /// <summary>History page: records on the left, score and map on the right.</summary>
    [Page("history", "history", 10, Icon = "TimeOutline")]
    public sealed class HistoryPage : PageBase
    {
        /// <summary>
        /// Invariant culture keeps the numbers in selection keys, score text and dates independent
        /// of the user's locale.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        readonly FlightLogStore store;
        readonly FlightLogFunctions functions;

        readonly SkTabStrip filter;
        readonly SkTabStrip scoreTab;
        readonly SkTabStrip mapType;
        readonly RecordList list;
        readonly ScrollStack listScroll;
        readonly SkLabel emptyLabel;

        readonly SkPanel scorePanel;
        readonly SkPanel mapPanel;
        readonly SkScreen total;
        readonly ScoreList scoreList;
        readonly Flex overallBox;
        readonly ScrollStack paxBox;
        /// <summary>
        /// Record whose passenger view is currently built in paxBox; it is compared by reference so
        /// the view is rebuilt only when a different record object is shown.
        /// </summary>
        FlightLogRecord paxShown;
        readonly LandingAnalysisView landingView;
        readonly SkKey toggleScore;
        readonly SkKey delete;
        readonly MapView map;
        readonly WrapPanel keys;
        readonly Flex mapHeader;

        /// <summary>
        /// Tracks the current collapse state so SetMapCollapsed can skip the move when nothing
        /// changed.
        /// </summary>
        bool mapCollapsed;
        /// <summary>
        /// Set by Columns on each measure pass and read by the list's selection handler.
        /// </summary>
        bool narrow;
        /// <summary>
        /// Identity of the last selected flight, built as timestamp plus callsign, so timestamp
        /// 1234 and callsign "XY1" give "1234XY1".
        /// </summary>
        string selectedKey;
        List<FlightLogRecord> shown = new();
        bool scoreVisible = true;

        public HistoryPage(FlightLogStore store, FlightLogFunctions functions)
        {
            this.store = store;
            this.functions = functions;

            filter = new SkTabStrip { Style = SkStripStyle.Theme, FontPx = 9, Pad = 2, Gap = 2 };
            // SelectedIndex is not yet set here; SetFilterItems clamps any out-of-range value to 0
            // before the explicit reset below.
            SetFilterItems();
            filter.SelectedIndex = 0;
            filter.SelectedChanged += (s, i) => Rebuild();

            list = new RecordList();
            list.SelectionChanged += r =>
            {
                // Comparing this key rather than the object means a reloaded copy of the same
                // flight does not count as a new pick.
                string key = r == null ? null : r.TimestampUnix.ToString(Inv) + r.Callsign;
                // Narrow: a newly picked flight must show the analysis first.
                if (narrow && key != null && key != selectedKey) scoreVisible = true;
                selectedKey = key;
                ShowSelection();
            };
            list.ContextRequested += OpenMenu;
            listScroll = new ScrollStack { Gap = 0 };
            listScroll.Add(list, FlexSize.Content);
            emptyLabel = new SkLabel { Text = "historyNoFlightData", Align = ContentAlignment.TopCenter, Wrap = true };
            var lPanel = new Flex { Gap = 4 };
            lPanel.Add(filter, FlexSize.Px(22), 0);
            lPanel.Add(emptyLabel, FlexSize.Content, 0);
            lPanel.Add(listScroll, FlexSize.Fill(), 0);
            var leftPanel = new SkPanel { Title = "historyRecords", Content = lPanel };

            scoreTab = new SkTabStrip { Style = SkStripStyle.Theme, FontPx = 9, Pad = 2, Gap = 2 };
            scoreTab.SetItems("historyOverallTab", "historyLandingTab");
            scoreTab.SelectedIndex = 0;
            scoreTab.SelectedChanged += (s, i) => ShowScoreTab();
            total = new SkScreen { Caption = "flightScore.total", Text = UiText.Raw(""), FontPx = 14, CaptionPx = 9 };
            scoreList = new ScoreList();
            var box = new ScrollStack { Gap = 0 };
            box.Add(scoreList, FlexSize.Content);
            overallBox = new Flex { Gap = 4 };
            overallBox.Add(total, FlexSize.Px(38), 0);
            overallBox.Add(box, FlexSize.Fill(), 0);
            landingView = new LandingAnalysisView(compact: true)
            {
                Visible = false,
                EmptyTitle = "history.noLanding",
                EmptyText = UiText.Raw("")
            };
            var sc = new Flex { Gap = 4 };
            sc.Add(scoreTab, FlexSize.Px(22), 0);
            sc.Add(overallBox, FlexSize.Fill(), 0);
            sc.Add(landingView, FlexSize.Fill(), 0);
            paxBox = new ScrollStack { Gap = 0, Visible = false };
            sc.Add(paxBox, FlexSize.Fill(), 0);
            // A license change can add or remove the passenger filter tab, so the items and the
            // list are rebuilt on the UI thread.
            quadaTro.Core.Auth.License.Changed += info => UiThread.Post(() =>
            {
                SetFilterItems();
                Rebuild();
            });
            // Stays hidden until a record is selected; ShowSelection sets its visibility.
            scorePanel = new SkPanel { Title = "historyFlightScore", Content = sc, Visible = false };

            map = new MapView();
            mapType = new SkTabStrip { Style = SkStripStyle.Theme, FontPx = 9, Pad = 2, Gap = 2 };
            mapType.SetItems("airport.map.street", "airport.map.satellite");
            mapType.SelectedIndex = 0;
            // Tab index 1 selects the satellite layer; any other index selects the street layer.
            mapType.SelectedChanged += (s, i) => map.Layer = i == 1 ? MapLayer.Satellite : MapLayer.Street;
            toggleScore = Ui.Button("historyHideScore", "ListOutline", Kind.Secondary);
            toggleScore.Click += (s, e) => { scoreVisible = !scoreVisible; ShowSelection(); };
            delete = Ui.Button("history.delete", "TrashOutline", Kind.Danger);
            // Acts on whatever the list has selected; Delete returns at once for null or career
            // records.
            delete.Click += (s, e) => Delete(list.Selected);
            toggleScore.Height = delete.Height = 20;
            var left = new WrapPanel { Uniform = true, Stretch = false, Gap = 4 };
            left.Add(toggleScore, delete);
            keys = left;
            // Uniform keeps the toggle and the delete button the same size.
            mapHeader = new Flex { Horizontal = true, Gap = 4 };
            mapHeader.Add(left, FlexSize.Content, 20);
            mapHeader.Add(mapType, FlexSize.Content, 20);
            mapPanel = new SkPanel { Title = "map", Header = mapHeader, Content = map };

            // Columns gets the page itself so its measure pass can set narrow and collapse the
            // map.
            Content = new Columns(this, leftPanel, scorePanel, mapPanel);

            store.PropertyChanged += OnStoreChanged;
            Rebuild();
        }

        /// <summary>
        /// Starts loading and otherwise renders whatever the store already holds; store changes
        /// later arrive through OnStoreChanged.
        /// </summary>
        public override async void OnActivated()
        {
            base.OnActivated();
            await functions.LoadAsync();
        }

        protected override void ApplyTexts()
        {
            ShowSelection();
            landingView.Refresh();
        }

        void OnStoreChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to Records triggers a rebuild; other store properties are ignored.
            if (e.PropertyName == nameof(FlightLogStore.Records)) Rebuild();
        }

        /// <summary>0 all types, 1 career, 2 non-career, 3 passenger.</summary>
        IEnumerable<FlightLogRecord> Filtered()
        {
            var all = store.Records;
            switch (filter.SelectedIndex)
            {
                case 1: return all.Where(r => r.Career);
                case 2: return all.Where(r => !r.Career);
                // Passenger filter: records that carry cabin data. This tab is offered only when
                // the pax content is owned.
                case 3: return all.Where(r => r.Cabin != null);
                default: return all;
            }
        }

        void SetFilterItems()
        {
            var items = new List<UiText> { "historyFilterAll", "historyFilterCareer", "historyFilterNonCareer" };
            if (Dlc.Owns("pax")) items.Add("pax");
            int sel = filter.SelectedIndex;
            filter.SetItems(items);
            // Keeps the previous tab when it still exists; if the pax tab at index 3 was selected
            // and pax is no longer owned, only 3 items remain and the filter falls back to 0.
            filter.SelectedIndex = sel >= 0 && sel < items.Count ? sel : 0;
        }

        void Rebuild()
        {
            // Captured before SetItems so the previous selection can be looked up in the new list.
            FlightLogRecord old = list.Selected;
            shown = Filtered().ToList();
            list.SetItems(shown);
            emptyLabel.Visible = shown.Count == 0;
            listScroll.Visible = shown.Count > 0;

            // Matches on timestamp and callsign because the rebuilt list may hold new record
            // objects for the same flights.
            FlightLogRecord hit = old == null ? null
                : shown.FirstOrDefault(r => r.TimestampUnix == old.TimestampUnix && r.Callsign == old.Callsign);
            // The direct ShowSelection call covers the cases where the selection stays the same
            // object or was already empty.
            if (hit != null && !ReferenceEquals(hit, old)) list.Selected = hit;
            else if (hit == null && old != null) list.Selected = null;
            else ShowSelection();
            InvalidateMeasure();
        }

        void ShowSelection()
        {
            FlightLogRecord r = list.Selected;
            // The score pane follows the show/hide toggle.
            scorePanel.Visible = r != null && scoreVisible;
            toggleScore.Visible = r != null;
            delete.Visible = r != null;
            toggleScore.Text = scoreVisible ? "historyHideScore" : "historyShowScore";
            if (r == null)
            {
                ShowOverview();
                InvalidateMeasure();
                return;
            }

            // Career records stay listed with a visible but disabled delete button.
            delete.Enabled = !r.Career;
            delete.ToolTip = r.Career ? "history.delete.careerLocked" : "history.delete";
            FlightScoreReport score = r.Score;
            // With OverallScore 85, Positive 80, Bonus 10 and Penalty 5 this reads "85 /100 pt
            // (80+10-5)".
            total.Text = UiText.Raw(r.OverallScore.ToString(Inv) + " /100 pt   (" + score.Positive.ToString(Inv) + "+"
                + score.Bonus.ToString(Inv) + "-" + score.Penalty.ToString(Inv) + ")");
            scoreList.SetRows(score.Rows);

            // Touchdown analysis: tab 2 always shows, with a hint when unreplayed.
            landingView.Show(r.Landing);

            var tabs = new List<UiText> { "historyOverallTab", "historyLandingTab" };
            if (r.Cabin != null) tabs.Add("pax");
            int sel = scoreTab.SelectedIndex;
            scoreTab.SetItems(tabs);
            // Keeps the open score tab when possible; if the pax tab (index 2) was open and the
            // new record has no cabin data, only 2 tabs remain and index 0 is chosen.
            scoreTab.SelectedIndex = sel < tabs.Count ? sel : 0;
            // Rebuilds the passenger view only for a different record object, so refreshes such as
            // ApplyTexts keep the existing view.
            if (paxShown != r)
            {
                paxShown = r;
                paxBox.Clear();
                if (r.Cabin != null) paxBox.Add(new SettlementPaxView(r.Cabin), FlexSize.Content);
            }
            ShowScoreTab();

            mapPanel.Title = "map";
            // Fields equal to "--" are dropped, so Aircraft "A320", Duration "--" and Distance
            // "500 nm" join to "A320  ·  500 nm".
            mapPanel.TitleRight = UiText.Raw(r.Callsign + "   " + r.Route + "   "
                + string.Join("  ·  ", new[] { r.Aircraft, r.Duration, r.Distance }.Where(x => x != "--")));
            map.ClearPins();
            // A pin exists only when the latitude has a value; otherwise that end of the route is
            // null.
            MapView.Pin from = r.DepartureLatitude.HasValue ? new MapView.Pin(r.DepartureLatitude.Value, r.DepartureLongitude.Value, r.Departure) : null;
            MapView.Pin to = r.ArrivalLatitude.HasValue ? new MapView.Pin(r.ArrivalLatitude.Value, r.ArrivalLongitude.Value, r.Arrival) : null;
            // A flight with no logged departure or arrival still shows where
            // it touched down.
            if (from == null && to == null && r.Landing != null)
                to = new MapView.Pin(r.Landing.TouchdownLatitude, r.Landing.TouchdownLongitude, r.Landing.Airport);
            map.ShowRoute(from, to);
            InvalidateMeasure();
        }

        /// <summary>Shows the pane of the selected score tab.</summary>
        void ShowScoreTab()
        {
            // Tabs map to panes by index (0 overall, 1 landing, 2 passengers), so exactly one pane
            // is visible for indices 0 to 2.
            overallBox.Visible = scoreTab.SelectedIndex == 0;
            landingView.Visible = scoreTab.SelectedIndex == 1;
            paxBox.Visible = scoreTab.SelectedIndex == 2;
            InvalidateMeasure();
        }

        void ShowOverview()
        {
            // Clears any route left from a selected flight before the airport pins are drawn.
            map.ClearRoute();
            // Number of flight destinations and departures per airport.
            var visits = new Dictionary<string, (double Lat, double Lon, int Count)>(System.StringComparer.OrdinalIgnoreCase);
            foreach (FlightLogRecord r in shown)
            {
                Add(r.Departure, r.DepartureLatitude, r.DepartureLongitude);
                Add(r.Arrival, r.ArrivalLatitude, r.ArrivalLongitude);
            }
            map.ShowPins(visits.Select(v => new MapView.Pin(v.Value.Lat, v.Value.Lon, v.Key.ToUpperInvariant(), v.Value.Count)));
            mapPanel.Title = "map";
            int airports = visits.Count;
            int flights = shown.Count;
            // UiText.From defers the text so it is translated again on a language change; the
            // counts are captured now.
            mapPanel.TitleRight = airports == 0 ? UiText.Raw("") : UiText.From(() => Tr.T("historyVisitedAirports") + " " + airports
                + "   " + Tr.T("historyVisitedFlights") + " " + flights);

            void Add(string icao, double? lat, double? lon)
            {
                // Codes that are empty or "--", and airports without coordinates, are left out of
                // the pins and of the airport count.
                if (string.IsNullOrEmpty(icao) || icao == "--" || lat == null || lon == null) return;
                // The first coordinates seen for an airport are kept, and later visits only add to
                // the count, so two departures and one arrival give Count 3.
                visits[icao] = visits.TryGetValue(icao, out var v) ? (v.Lat, v.Lon, v.Count + 1) : (lat.Value, lon.Value, 1);
            }
        }

        /// <summary>Collapsed: hides the map and moves its keys onto the score panel.</summary>
        void SetMapCollapsed(bool collapsed)
        {
            // Measure calls this on every pass, so an unchanged state must be a no-op.
            if (mapCollapsed == collapsed) return;
            mapCollapsed = collapsed;
            if (collapsed)
            {
                // Moves the shared keys panel out of the map header and into the score panel's
                // header.
                mapHeader.Remove(keys);
                scorePanel.Header = keys;
            }
            else
            {
                scorePanel.Header = null;
                // Rebuilds the map header in its original order, keys first and then the map type
                // tabs.
                mapHeader.Clear();
                mapHeader.Add(keys, FlexSize.Content, 20);
                mapHeader.Add(mapType, FlexSize.Content, 20);
            }
            mapPanel.Visible = !collapsed;
        }

        void OpenMenu(FlightLogRecord record)
        {
            var items = new List<string> { Tr.T(record.Career ? "history.delete.careerLocked" : "history.delete") };
            // The menu has one entry whose text depends on Career; the callback checks Career
            // again before deleting.
            SkMenu.Show(FindForm(), new Rectangle(System.Windows.Forms.Cursor.Position, new Size(1, 1)), items, -1, i =>
            {
                if (!record.Career) Delete(record);
            });
        }

        async void Delete(FlightLogRecord record)
        {
            if (record == null || record.Career) return;
            string flight = record.Callsign + "  " + record.Route + "  "
                + record.LocalTime.ToString("yyyy-MM-dd HH:mm", Inv);
            // Returns without deleting when the user cancels the confirmation.
            if (!Dialogs.Confirm(Tr.T("history.delete.title"),
                Tr.F("history.delete.confirm", ("flight", flight)),
                Tr.T("history.delete"), null, danger: true, owner: FindForm())) return;
            var result = await functions.DeleteAsync(record);
            // On failure the service's message is shown under the generic failure text; on success
            // this method does not refresh the list itself.
            if (!result.Success)
            {
                Dialogs.Error(Tr.T("history.delete.title"),
                    Tr.T("history.delete.failed") + "\n" + result.Message, FindForm());
            }
        }

        /// <summary>List | score | map, with a plain score pane once narrow.</summary>
        sealed class Columns : SkElement
        {
            /// <summary>
            /// Fixed widths for the list and score columns, the gap between columns, and the
            /// minimum map width.
            /// </summary>
            const float ListW = 236, ScoreW = 330, Gap = 4, MapMin = 360;
            readonly HistoryPage page;
            readonly SkElement list, score, map;
            public Columns(HistoryPage page, SkElement list, SkElement score, SkElement map)
            {
                this.page = page; this.list = list; this.score = score; this.map = map;
                AddChild(list); AddChild(score); AddChild(map);
            }
            protected override SizeF MeasureOverride(SizeF available)
            {
                // Narrow when the space left for the map falls below MapMin; at width 900 that is
                // 900-236-330-8 = 326, so the page is narrow.
                page.narrow = available.Width - ListW - ScoreW - Gap * 2 < MapMin;
                // Collapsing changes map.Visible during this pass, which the branch below then
                // reads.
                page.SetMapCollapsed(score.Visible && page.narrow);
                float rest = System.Math.Max(0, available.Width - ListW - Gap);
                list.Measure(new SizeF(ListW, available.Height));
                // With the map shown, the score column keeps its fixed width and the map takes the
                // rest; with the map hidden, the score pane takes everything after the list.
                if (map.Visible)
                {
                    float scoreW = score.Visible ? ScoreW + Gap : 0;
                    score.Measure(new SizeF(ScoreW, available.Height));
                    map.Measure(new SizeF(System.Math.Max(0, rest - scoreW), available.Height));
                }
                else
                {
                    score.Measure(new SizeF(rest, available.Height));
                }
                return available;
            }
            protected override void ArrangeOverride(SizeF size)
            {
                list.Arrange(new RectangleF(0, 0, ListW, size.Height));
                float x = ListW + Gap;
                if (score.Visible)
                {
                    // The score column gets its fixed width beside the map, or all remaining width
                    // when the map is hidden.
                    float w = map.Visible ? ScoreW : System.Math.Max(0, size.Width - x);
                    score.Arrange(new RectangleF(x, 0, w, size.Height));
                    x += w + Gap;
                }
                // The map gets whatever width is left, clamped at zero.
                map.Arrange(new RectangleF(x, 0, System.Math.Max(0, size.Width - x), size.Height));
            }
        }
    }
}
