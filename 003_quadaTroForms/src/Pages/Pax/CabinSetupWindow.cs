/*
 * A tool window that edits the current cabin setup across six pages: overview, layout and
 * manifest, catering, shop goods, facilities and boarding. Build creates every page at once from
 * CabinSetup.Current and stacks them in one host, and Show switches visibility so that only the
 * page selected in the tab rail is shown. Most controls write straight into that setup object as
 * they change. Save persists it and may regenerate the manifest. Subscriptions to events outside
 * the window are recorded in the unhook list, which is undone before each rebuild and when the
 * form closes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;
using quadaTro.Core.Nav;
using quadaTro.Forms.Pages.Pax.Parts;
using quadaTro.Functions.Pa;

namespace quadaTro.Forms.Pages.Pax
{
    /// <summary>Cabin setup: everything that shapes the flight.</summary>
    [Window("cabin-setup")]
    public sealed class CabinSetupWindow : ToolWindow, IWindowArgs
    {
        /// <summary>
        /// Tab keys, each localised as "pax.setup.cat." plus the key. Their order must match the
        /// forms array in Build, and ApplyArgs looks up a string argument here to find a page
        /// index.
        /// </summary>
        private static readonly string[] Categories =
            { "overview", "manifest", "catering", "goods", "facilities", "boarding" };
        /// <summary>
        /// Boarding protocol keys, localised as "pax.protocol." plus the key. The setup stores the
        /// chosen protocol as an index into this array, so reordering entries changes what saved
        /// indexes mean.
        /// </summary>
        internal static readonly string[] Protocols =
            { "random", "frontToBack", "backToFront", "splitFromCentre",
              "rightRowsFirst", "leftRowsFirst", "higherClassesFirst", "surnameAZ", "surnameZA" };

        private readonly INavData navData;
        private readonly PaTexts paTexts;
        /// <summary>
        /// Undo actions for handlers attached to events that outlive a single Build. Unhook runs
        /// and clears them.
        /// </summary>
        private readonly List<System.Action> unhook = new();
        private SkTabStrip nav;
        private ScrollStack[] pages;
        /// <summary>
        /// Catalog table, recreated by each Build and filled by FillGoods, which reads this field.
        /// </summary>
        private SkTable goods;

        public CabinSetupWindow(INavData navData, PaTexts paTexts)
        {
            LockedTitle = "quadaTro Cabin";
            TitleKey = "pax.setup.title";
            TitleBarStyle = TitleBarStyle.Fixed;
            SetDesignSize(600, 460);
            this.navData = navData;
            this.paTexts = paTexts;
            // The first build runs before the language handler is attached, so OnLanguageChanged
            // always finds goods assigned.
            Build(0);
            Tr.LanguageChanged += OnLanguageChanged;
            // On close, the language handler and every recorded undo action are detached, so
            // global events stop calling into the closed window.
            FormClosed += (_, _) =>
            {
                Tr.LanguageChanged -= OnLanguageChanged;
                Unhook();
            };
        }

        /// <summary>
        /// Goods cells hold text already translated with Tr.T when the table is filled, so the rows
        /// are refilled to pick up the new language.
        /// </summary>
        private void OnLanguageChanged(object sender, System.EventArgs e)
        {
            FillGoods();
        }

        /// <summary>
        /// Calling this twice does no harm, because the second call iterates an already cleared
        /// list.
        /// </summary>
        private void Unhook()
        {
            foreach (System.Action undo in unhook)
                undo();
            unhook.Clear();
        }

        /// <summary>
        /// Rebuilds the whole body from the current setup and then shows page index category, after
        /// clamping it. It is called by the constructor, by a tier change and by a reset.
        /// </summary>
        private void Build(int category)
        {
            // Old subscriptions are removed before the body is cleared; otherwise their closures
            // would keep refreshing controls that were thrown away.
            Unhook();
            Body.Clear();
            // Every callback below captures s and mutates it in place; nothing is stored until
            // Save.
            var s = CabinSetup.Current;
            nav = new SkTabStrip { Style = SkStripStyle.Rail, FontPx = 10F };
            nav.SetItems(Categories.Select(c => (UiText)("pax.setup.cat." + c)));
            nav.SelectedChanged += (_, i) => Show(i);

            var overviewForm = new FormPanel(200);
            var routeHeader = new RouteHeader(navData, paTexts);
            unhook.Add(routeHeader.Unhook);
            overviewForm.AddFull(routeHeader, 46);
            overviewForm.AddSection("pax.setup.timeline");
            var clock = new KeyValueGrid { Columns = 3, CellHeight = 38 };
            // The timeline is read once per build, so these cells only change when Build runs
            // again, for example after a tier change.
            var times = s.Timeline();
            clock.Add("checkin", "pax.setup.checkinOpen", times.CheckIn);
            clock.Add("boarding", "pax.setup.boardingStart", times.Boarding);
            clock.Add("boardingEnd", "pax.setup.boardingEnd", times.BoardingEnd);
            clock.Add("crew", "pax.setup.crewBoarding", times.Crew);
            clock.Add("std", "pax.setup.std", times.Departure);
            clock.Add("block", "pax.setup.block", times.Flight);
            overviewForm.AddFull(clock, 80);

            overviewForm.AddSection("pax.setup.play");
            overviewForm.AddSegmented("pax.setup.tier",
                new UiText[] { "pax.setup.tier.low", "pax.setup.tier.std", "pax.setup.tier.lux" }, s.Tier,
                i =>
                {
                    s.ApplyTier(i);
                    // ApplyTier changes derived settings. The rebuild is queued with BeginInvoke
                    // so it runs after this callback returns, rather than clearing the body while
                    // the segmented control is still handling its event, and it always lands on
                    // page 0.
                    BeginInvoke(new System.Action(() => Build(0)));
                });
            overviewForm.AddAlert(Kind.Info, "pax.setup.derivedTitle", "pax.setup.derivedText");

            var layoutForm = new FormPanel(200);
            layoutForm.AddValue("pax.setup.aircraft",
                UiText.From(() =>
                {
                    // With no aircraft code set, the code of the resolved layout is shown instead.
                    string code = s.AircraftCode.Length > 0 ? s.AircraftCode : LayoutLibrary.Resolve(s).Code;
                    return LayoutLibrary.AircraftName(code) + "  (" + code + ")";
                }));
            // The refreshLayout closure reassigns this variable, so the selection handler always
            // indexes the current option list.
            var layoutOptions = LayoutLibrary.For(s.AircraftCode);
            var layoutSelect = new SkSelect();
            layoutSelect.SetOptions(layoutOptions.Select(o => UiText.Raw(o.Display)).ToList(),
                System.Math.Max(0, layoutOptions.FindIndex(o => o.Key == LayoutLibrary.Resolve(s).Key)));
            layoutSelect.SelectedChanged += (_, i) =>
            {
                // The range check skips -1 and any index that no longer fits the list.
                if (i >= 0 && i < layoutOptions.Count)
                    CabinSetupConfirm.ChangeLayout(layoutOptions[i].Key);
            };
            // Reloads the options and the selection whenever layouts or the manifest change; both
            // subscriptions are removed through unhook.
            System.Action refreshLayout = () =>
            {
                layoutOptions = LayoutLibrary.For(s.AircraftCode);
                layoutSelect.SetOptions(layoutOptions.Select(o => UiText.Raw(o.Display)).ToList(),
                    System.Math.Max(0, layoutOptions.FindIndex(o => o.Key == LayoutLibrary.Resolve(s).Key)));
            };
            LayoutLibrary.Changed += refreshLayout;
            CabinManifest.Changed += refreshLayout;
            unhook.Add(() => { LayoutLibrary.Changed -= refreshLayout; CabinManifest.Changed -= refreshLayout; });
            SkKey reshape = Ui.Button("pax.layout.drawFrom", "BrushOutline", Kind.Neutral);
            // Opens the layout editor on a copy of the resolved layout; a non-null saved layout
            // then becomes the selected one.
            reshape.Click += (_, _) => WindowManager.Show("pax-layout-editor",
                new LayoutEditorWindow.Request
                {
                    From = LayoutLibrary.Resolve(s), AsCopy = true,
                    Saved = saved => { if (saved != null) CabinSetupConfirm.ChangeLayout(saved.Key); }
                });
            var layoutRow = new Flex { Horizontal = true, Gap = 6 };
            layoutRow.Add(layoutSelect, FlexSize.Fill())
                     .Add(reshape, FlexSize.Content);
            layoutForm.AddRow("pax.layout.layout", layoutRow, 560);
            layoutForm.AddValue("pax.setup.seats",
                UiText.From(() =>
                {
                    CabinLayoutText.Parsed layout = LayoutLibrary.Parse(s);
                    // Classes with no seats are left out. For example, 12 business and 150 economy
                    // seats give "C 12 · Y 150 · " followed by the crew count text.
                    string classes = string.Join(" · "
                        , new[] { ("first", "F"), ("business", "C"), ("premium", "W"), ("economy", "Y") }
                            .Select(c => new { Code = c.Item2, Count = layout.Seats(c.Item1) })
                            .Where(c => c.Count > 0)
                            .Select(c => c.Code + " " + c.Count));
                    return classes + " · " + Tr.F("pax.setup.crewCount", ("n", layout.CrewSeats));
                }));

            layoutForm.AddSection("pax.setup.manifest");
            layoutForm.AddValue("pax.setup.passengers", UiText.From(() => s.Passengers.ToString()));
            layoutForm.AddValue("pax.setup.baggage",
                UiText.From(() => s.Baggage.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture) + " kg"));
            layoutForm.AddValue("pax.setup.parties",
                UiText.From(() =>
                {
                    // Parties are counted only among passengers with a name, grouped by Party, and
                    // a party counts as a family when its first member's PartyKind is "family".
                    // The child figure counts every passenger whose Ptc is CHD, INS or UNMIN, plus
                    // every lap infant.
                    var seated = CabinManifest.Passengers.Where(x => x.Name != null).ToList();
                    var groups = seated.GroupBy(x => x.Party).ToList();
                    return Tr.F("pax.setup.partiesValue",
                        ("parties", groups.Count),
                        ("families", groups.Count(g => g.First().PartyKind == "family")),
                        ("children", CabinManifest.Passengers.Count(x => x.Ptc == "CHD" || x.Ptc == "INS" || x.Ptc == "UNMIN")
                            + CabinManifest.Passengers.Count(x => x.LapInfant)));
                }));
            Hint(layoutForm, "pax.setup.manifestHint");

            layoutForm.AddFull(BuildSeatPreview(), 0F);

            var cateringForm = new FormPanel(200);
            UiText[] drinkTiers =
            {
                "pax.drink.soft", "pax.drink.softPaidBar", "pax.drink.bar", "pax.drink.premiumBar"
            };
            // Menus are keyed by class name. These entry references are captured, so the selects
            // below write into the stored menu objects.
            var premium = s.Menus["business"];
            cateringForm.AddSection("pax.setup.menuFor.business");
            cateringForm.AddSelect("pax.setup.premiumMeal",
                new UiText[] { "pax.meal.premium.same", "pax.meal.premium.up", "pax.meal.premium.full" },
                premium.Meal, i => premium.Meal = i);
            cateringForm.AddSelect("pax.setup.drinks", drinkTiers, premium.Drinks,
                i => premium.Drinks = i);
            var economy = s.Menus["economy"];
            cateringForm.AddSection("pax.setup.menuFor.economy");
            cateringForm.AddSelect("pax.setup.drinks", drinkTiers, economy.Drinks,
                i => economy.Drinks = i);
            cateringForm.AddSection("pax.setup.cateringMore");
            cateringForm.AddSwitch("pax.setup.waterRounds", s.WaterRounds, v => s.WaterRounds = v);
            cateringForm.AddSwitch("pax.setup.crewMeals", s.CrewMeals, v => s.CrewMeals = v);
            // The start value is capped at 15 to fit the slider range; a stored value above 15
            // stays unchanged until the slider is moved.
            cateringForm.AddSlider("pax.setup.specialMeals", System.Math.Min(15, s.SpecialMeals), 0, 15,
                v => s.SpecialMeals = v, v => v + "%");
            // Declared before the switch so its callback can reach the row created after it; the
            // null check covers the callback firing before the row exists.
            FormRow stock = null;
            cateringForm.AddSwitch("pax.setup.limitStock", s.LimitStock, v =>
            {
                s.LimitStock = v;
                if (stock != null) stock.Enabled = v;
            });
            stock = cateringForm.AddNumber("pax.setup.mealStock", s.MealStock, 0, 900,
                v => s.MealStock = (int)v, step: 1, decimals: 0);
            // The stock field starts enabled only when stock is limited, and the switch above
            // keeps it in step.
            stock.Enabled = s.LimitStock;
            Hint(cateringForm, "pax.setup.cateringHint");

            var goodsForm = new FormPanel(200);
            // The currency is stored as an index into this list, in this order.
            goodsForm.AddSelect("pax.setup.currency",
                new[] { UiText.Raw("USD"), UiText.Raw("CNY"), UiText.Raw("JPY"), UiText.Raw("EUR"), UiText.Raw("KRW") },
                s.Currency, i => s.Currency = i);
            goodsForm.AddSwitch("pax.setup.trackRevenue", s.TrackRevenue, v => s.TrackRevenue = v);
            goods = new SkTable();
            goods.SetColumns(new SkColumn("pax.col.category", -1, ContentAlignment.MiddleLeft),
                new SkColumn("pax.col.product", 0, ContentAlignment.MiddleLeft),
                new SkColumn("pax.col.price", -1, ContentAlignment.MiddleRight),
                new SkColumn("pax.col.stock", -1, ContentAlignment.MiddleRight),
                new SkColumn("pax.col.action", -1, ContentAlignment.MiddleCenter),
                new SkColumn(default, -1, ContentAlignment.MiddleCenter));
            // Row numbers map directly onto CabinManifest.Catalog because FillGoods adds rows in
            // catalog order. Column 4 is edit and column 5 is delete; out-of-range rows are
            // ignored.
            goods.CellButtonClick += (row, col) =>
            {
                if (row < 0 || row >= CabinManifest.Catalog.Count) return;
                if (col == 4) EditProduct(CabinManifest.Catalog[row]);
                else if (col == 5 && Dialogs.Confirm(Tr.T("pax.setup.deleteProduct"),
                             CabinManifest.Catalog[row].Name, null, null, true, this))
                {
                    // Removing an item shifts the later indexes, so the table is refilled at once
                    // to keep rows and catalog aligned.
                    CabinManifest.Catalog.RemoveAt(row);
                    FillGoods();
                }
            };
            goodsForm.AddSection("pax.setup.catalog");
            goodsForm.AddFull(goods, 0F);
            SkKey addProduct = Ui.Button("pax.setup.addProduct", "AddOutline", Kind.Neutral);
            addProduct.Click += (_, _) => EditProduct(null);
            goodsForm.AddButtons(addProduct);
            Hint(goodsForm, "pax.setup.goodsHint");

            var facilitiesForm = new FormPanel(200);
            facilitiesForm.AddSelect("pax.setup.wifi",
                new UiText[] { "pax.wifi.none", "pax.wifi.atg", "pax.wifi.ku", "pax.wifi.ka" }, s.Wifi,
                i => s.Wifi = i);
            facilitiesForm.AddSwitch("pax.setup.wifiPaid", s.WifiPaid, v => s.WifiPaid = v);
            facilitiesForm.AddSelect("pax.setup.ifeType",
                new UiText[] { "pax.ife.type.none", "pax.ife.type.overhead", "pax.ife.type.seatback", "pax.ife.type.byod" },
                s.Ife, i => s.Ife = i);
            facilitiesForm.AddChecks(2,
                ("pax.setup.usb", s.Usb, (bool v) => s.Usb = v),
                ("pax.setup.safetyCards", s.SafetyCards, (bool v) => s.SafetyCards = v),
                ("pax.setup.magazines", s.Magazines, (bool v) => s.Magazines = v));
            Hint(facilitiesForm, "pax.setup.facilitiesHint");

            var boardingForm = new FormPanel(200);
            boardingForm.AddSelect("pax.setup.protocol",
                Protocols.Select(p => (UiText)("pax.protocol." + p)).ToList(),
                s.Protocol, i => s.Protocol = i);
            boardingForm.AddSwitch("pax.setup.crewBoard", s.CrewBoard, v => s.CrewBoard = v);
            // The shown value is raised to at least 3 to fit the 3–30 range; the stored value only
            // changes when the field is edited.
            FormRow interval = boardingForm.AddNumber("pax.setup.intervalSeconds", System.Math.Max(3, s.IntervalSeconds),
                3, 30, v => s.IntervalSeconds = (int)v, "s", step: 1, decimals: 0);
            boardingForm.AddSwitch("pax.setup.fixedInterval", s.FixedInterval, v =>
            {
                s.FixedInterval = v;
                interval.Enabled = v;
            });
            // The interval field is editable only while a fixed interval is switched on.
            interval.Enabled = s.FixedInterval;
            Hint(boardingForm, "pax.setup.boardingHint");

            // The order must match Categories, because Show treats the tab index as an index into
            // pages.
            var forms = new[] { overviewForm, layoutForm, cateringForm, goodsForm, facilitiesForm, boardingForm };
            pages = forms.Select(f =>
            {
                var p = Layouts.VStack(4);
                p.Add(f);
                return p;
            }).ToArray();
            // All pages share one host; Show only changes which one is visible.
            var host = new Flex();
            foreach (ScrollStack page in pages)
                host.Add(page, FlexSize.Fill());

            SkKey reset = Ui.Button("pax.setup.reset", "RefreshOutline", Kind.Neutral);
            reset.Click += (_, _) =>
            {
                if (!Dialogs.Confirm(Tr.T("pax.setup.reset"), Tr.T("pax.setup.resetConfirm"), null, null, false, this))
                    return;
                // After confirmation the preferences are reset and the body is rebuilt on the same
                // tab, again deferred with BeginInvoke.
                s.ResetPreferences();
                BeginInvoke(new System.Action(() => Build(nav.SelectedIndex)));
            };
            SkKey save = Ui.Primary("pax.setup.save", "CheckmarkOutline");
            save.Click += (_, _) =>
            {
                // The setup is persisted first. The manifest is regenerated only when one is
                // loaded and the simulation is not running, so a running simulation keeps its
                // passengers. Closing afterwards fires the FormClosed handler, which unhooks.
                CabinSetupStore.Save(s);
                if (CabinManifest.Loaded && !CabinSim.Current.Running)
                    CabinManifest.Set(ManifestBuilder.Build(s, s.OriginIcao, s.ArrivalIcao));
                Dialogs.Success(Tr.T("pax.setup.title"), Tr.T("pax.setup.saved"), this);
                Close();
            };
            var actions = new WrapPanel { Uniform = true, Stretch = false, Gap = 6, AlignRight = true };
            actions.Add(reset, save);
            var bodyCol = new Flex { Gap = 4 };
            bodyCol.Add(host, FlexSize.Fill()).Add(actions, FlexSize.Px(27));
            var split = new Flex { Horizontal = true, Gap = 4 };
            split.Add(nav, FlexSize.Content)
                 .Add(bodyCol, FlexSize.Fill());
            Body.Add(new SkPanel { Content = split }, FlexSize.Fill());
            FillGoods();
            // Clamped to 0–5; for example, Build(9) shows the boarding page.
            Show(System.Math.Max(0, System.Math.Min(Categories.Length - 1, category)));
        }

        /// <summary>The generated seating plan itself, with a legend for the party tones.</summary>
        private SkElement BuildSeatPreview()
        {
            // Rebuilt on every manifest change, with one seat map per deck. With several decks
            // each map gets a label, deck 0 being "upper", and a height of 120 instead of 150.
            var col = new Flex { Gap = 4, ChildSize = FlexSize.Content };
            var maps = new List<(SkLabel heading, SkSeatMap map)>();
            System.Action refresh = () =>
            {
                col.Clear();
                maps.Clear();
                int decks = SeatMapData.DeckCount;
                for (int d = 0; d < decks; d++)
                {
                    var m = new SkSeatMap { HitTestVisible = true };
                    // Cells uses the party tone colouring and returns the deck's column letters
                    // through the out parameter.
                    m.SetCells(SeatMapData.Cells(d, SeatMapData.PartyTone, out var letters));
                    m.ColumnLabels = letters;
                    if (decks > 1)
                        col.Add(new SkLabel { Text = d == 0 ? "pax.deck.upper" : "pax.deck.main", FontPx = 9 },
                            FlexSize.Px(14));
                    col.Add(m, FlexSize.Px(decks > 1 ? 120 : 150));
                }
                var key = new Flex { Horizontal = true, Gap = 10 };
                foreach ((Tone tone, string text) in new[] { (Tone.Family, "pax.party.family"),
                                                             (Tone.Together, "pax.legend.together"),
                                                             (Tone.Care, "pax.legend.care") })
                    key.Add(new SkBadge { Text = text, Tone = tone }, FlexSize.Content, 16);
                key.Add(new SkLabel { Text = "pax.legend.solo", FontPx = 9 }, FlexSize.Content);
                // An empty filling spacer pushes the roster button to the right end of the legend
                // row.
                key.Add(new Flex(), FlexSize.Fill());
                SkKey roster = Ui.Button("pax.setup.manifestTable", "ListOutline", Kind.Neutral);
                roster.Click += (_, _) => WindowManager.Show("pax-manifest");
                key.Add(roster, FlexSize.Content);
                col.Add(key, FlexSize.Px(27));
            };
            refresh();
            CabinManifest.Changed += refresh;
            unhook.Add(() => CabinManifest.Changed -= refresh);
            return col;
        }
        /// <summary>
        /// Adds a wrapping, non-bold, 10 px note across the full width of the form.
        /// </summary>
        private static void Hint(FormPanel form, UiText text)
        {
            form.AddFull(new SkLabel { Text = text, FontPx = 10, Bold = false, Wrap = true }, 0F);
        }

        private void FillGoods()
        {
            // Rows follow catalog order, which the click handler relies on. The price uses two
            // decimals in the current culture, unlike the baggage value, which uses the invariant
            // culture.
            goods.SetRows(CabinManifest.Catalog.Select(p => new[]
            {
                SkCell.TagOf(Tr.T("pax.goods." + p.Category), Kind.Neutral),
                SkCell.Of(p.Name),
                SkCell.Of(p.Price.ToString("0.00")),
                SkCell.Of(p.Stock.ToString()),
                SkCell.ButtonOf(Tr.T("pax.layout.edit"), Kind.Neutral),
                SkCell.ButtonOf(Tr.T("pax.layout.delete"), Kind.Neutral),
            }));
        }

        private void EditProduct(CabinProduct product)
        {
            // A new product, or an unknown category, falls back to index 0. New products start
            // with an empty name, a price of 10 and a stock of 20.
            int category = System.Math.Max(0, System.Array.IndexOf(ProductCategories, product?.Category ?? "food"));
            string name = product?.Name ?? "";
            decimal price = product?.Price ?? 10;
            int stock = product?.Stock ?? 20;
            // The form callbacks only update these locals; the product is changed only after the
            // dialog returns OK.
            var form = new FormPanel(120) { Width = 380 };
            form.AddSelect("pax.col.category", ProductCategories.Select(c => (UiText)("pax.goods." + c)).ToList(),
                category, i => category = i);
            form.AddInput("pax.col.product", name, v => name = v);
            form.AddNumber("pax.col.price", price, 0, 99999, v => price = v, step: 1, decimals: 2);
            form.AddNumber("pax.col.stock", stock, 0, 999, v => stock = (int)v, step: 1, decimals: 0);
            if (Dialogs.ShowContent(product == null ? Tr.T("pax.setup.addProduct") : Tr.T("pax.setup.editProduct"),
                    form, Tr.T("pax.layout.save"), owner: this) != System.Windows.Forms.DialogResult.OK)
                return;
            // A blank name discards the dialog, for new and existing products alike.
            if (string.IsNullOrWhiteSpace(name))
                return;
            // A new product is appended to the catalog before its fields are set.
            if (product == null)
                CabinManifest.Catalog.Add(product = new CabinProduct());
            product.Category = ProductCategories[category];
            product.Name = name.Trim();
            product.Price = price;
            product.Stock = stock;
            FillGoods();
        }

        /// <summary>
        /// Products store the category name; the index into this array is used only inside the edit
        /// dialog.
        /// </summary>
        private static readonly string[] ProductCategories =
            { "food", "drink", "perfume", "cosmetics", "liquor", "chocolate", "souvenir", "airline" };

        /// <summary>
        /// Syncs the tab rail and leaves exactly the page at index visible.
        /// </summary>
        private void Show(int index)
        {
            nav.SelectedIndex = index;
            for (int i = 0; i < pages.Length; i++)
                pages[i].Visible = i == index;
        }

        /// <summary>
        /// Selects a page by its key, for example "goods" gives page 3. A non-string or unknown
        /// argument shows the overview.
        /// </summary>
        public void ApplyArgs(object args)
        {
            int index = System.Array.IndexOf(Categories, args as string);
            Show(index < 0 ? 0 : index);
        }
    }
}
