/*
 * Shows the current flight plan, read fresh from SimBrief.Current on each use, as a tabbed page: a
 * flight-information grid, a load sheet above the route text, and an optional cabin setup summary.
 * The constructor builds every control, records each grid field with its value selector, and
 * subscribes to change events from SimBrief, the MyBrief link and PaxSession, posting each handler
 * to the UI thread. FillPlan pushes the current plan into all recorded fields, the load sheet, the
 * route view and the OFP button, then calls ShowSource to resync the source strip. Changing the
 * source goes through PlanFunctions.SwitchSourceAsync, with a confirmation while the sim reports
 * airborne.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using quadaTro.Controls;
using quadaTro.Forms.Pages.Pax;
using quadaTro.Functions.Plan;
using quadaTro.Core.Backend;
using quadaTro.Core.I18n;
using quadaTro.Core.Plan;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.Threading;

namespace quadaTro.Forms.Pages.Plan
{
    // 飛行計画: キー値表 + 搭載荷物表 + ルートを切替え表示する。現行はSimBriefを扱う。
    // MyBriefはここに区分だけを置き、取得は処理層から動かさない。
    [Page("plan", "plan", 1, Icon = "DocumentTextOutline", Free = true)]
    public sealed class PlanPage : PageBase
    {
        private readonly PlanFunctions functions;
        private readonly SkKey ofpKey;
        private readonly LoadSheetView loadSheet;
        private readonly SkTextView routeView;
        private readonly SkLabel routeMeta;
        private readonly SkElement[] tabPages;
        private readonly ISimHost simHost;
        private readonly MyBriefLink myBrief;
        private readonly SkTabStrip sourceStrip;
        /// <summary>
        /// Set only while ShowSource assigns the strip selection, so that the programmatic change
        /// does not trigger SwitchSource.
        /// </summary>
        private bool settingSource;
        /// <summary>
        /// Filled by AddField during construction and walked by FillPlan on each refresh.
        /// </summary>
        private readonly List<Field> fields = new List<Field>();

        public PlanPage(PlanFunctions functions, ISimHost simHost, MyBriefLink myBrief)
        {
            this.functions = functions;
            this.simHost = simHost;
            this.myBrief = myBrief;
            ofpKey = Ui.Button("openOfp", "ReaderOutline");
            // Plan is read when the key is clicked, so the window receives the plan current at
            // that moment.
            ofpKey.Click += (s, e) => WindowManager.Show("ofp", Plan);

            sourceStrip = new SkTabStrip { Style = SkStripStyle.Blocks, FontPx = 10f };
            sourceStrip.SetItems(new UiText[] { "plan.source.simbrief", "plan.source.mybrief" });
            sourceStrip.SelectedChanged += (s, i) =>
            {
                // Index 1 maps to MyBrief and any other index maps to SimBrief.
                if (!settingSource) SwitchSource(i == 1 ? PlanSource.MyBrief : PlanSource.SimBrief);
            };
            // Posted to the UI thread because the link may raise Changed from elsewhere.
            myBrief.Changed += () => UiThread.Post(ShowSource);

            // 計画値は4列に入れて縦幅を抑える。
            var grid = new KeyValueGrid { Columns = 4, StretchRows = true };
            // A method group rather than a property lambda, because the flight title falls back to
            // the callsign.
            AddField(grid, "flightNumber", FlightTitle);
            AddField(grid, "callsign", p => p.Callsign);
            AddField(grid, "aircraftType", p => p.AircraftType);
            AddField(grid, "registration", p => p.Registration);
            AddField(grid, "departureAirport", p => p.Origin);
            AddField(grid, "arrivalAirport", p => p.Arrival);
            AddField(grid, "alternateAirport", p => p.Alternate);
            AddField(grid, "departureDate", p => p.DepartureDate);
            AddField(grid, "departureTime", p => p.DepartureTime);
            AddField(grid, "arrivalTime", p => p.ArrivalTime);
            AddField(grid, "flightDuration", p => p.FlightDuration);
            AddField(grid, "blockTime", p => p.BlockTime);

            var details = new KeyValueGrid { Columns = 4, StretchRows = true };
            AddField(details, "initialCruiseAltitude", p => p.InitialAltitude);
            AddField(details, "costIndex", p => p.CostIndex);
            AddField(details, "routeDistance", p => p.RouteDistance);
            AddField(details, "averageWind", p => p.AverageWind);
            AddField(details, "windComponent", p => p.WindComponent);
            AddField(details, "isaDeviation", p => p.IsaDeviation);
            AddField(details, "releaseVersion", p => p.ReleaseVersion);
            AddField(details, "airacCycle", p => p.AiracCycle);
            AddField(details, "flightPlanFormat", p => p.FlightPlanFormat);
            AddField(details, "weightUnit", p => p.WeightUnit);
            AddField(details, "navLog", p => p.NavLog);
            AddField(details, "etopsRoute", p => p.EtopsRoute);

            var planPage = new Flex { Gap = 4 };
            planPage
                .Add(grid, FlexSize.Fill(), 0f)
                .Add(new SkDivider { Text = "flightPlanSummary" }, FlexSize.Px(16f), 0f)
                .Add(details, FlexSize.Fill(), 0f);

            loadSheet = new LoadSheetView();

            routeView = new SkTextView { WordWrap = true, Mono = true, FontPx = 12f, LineGap = 4f };
            routeMeta = new SkLabel { FontPx = 10f };
            // 言語を切り替えたときに旧言語で固まらないよう、数え方と表示の双方を訳語キーから作る。
            routeMeta.Text = UiText.From(() => Plan == null ? "" :
                Tr.F("plan.route.elements", ("count", RouteElementCount())) +
                "   ·   " + Tr.T("routeDistance") + " " + Or(Plan.RouteDistance));
            var copyRoute = Ui.Button("plan.route.copy", "CopyOutline");
            copyRoute.Click += (s, e) => Copy(Plan?.Route, "plan.route.copied");
            var routeActions = new Flex { Horizontal = true, Gap = 6 };
            routeActions.Add(routeMeta, FlexSize.Fill(), 0f).Add(copyRoute, FlexSize.Content, 0f);

            // 搭載表→ルート→操作の順に縦に並べる。搭載表は内容次第で伸びるのでContent側に置く。
            var routePage = new Flex { Gap = 4 };
            routePage.Add(loadSheet, FlexSize.Content, 0f).Add(routeView, FlexSize.Fill(), 0f).Add(routeActions, FlexSize.Px(27f), 0f);

            tabPages = new SkElement[] { planPage, routePage, new CabinSetupSummary() };

            // 乗客画面の入口が許可されているときだけ席設定のタブを出す。
            var tabs = new SkTabStrip { Style = SkStripStyle.Tabs, FontPx = 10f };
            // The item list has two or three entries. tabPages always holds all three pages, so a
            // hidden third tab leaves its page unreachable rather than removed.
            Action refreshTabs = () => tabs.SetItems(PaxSession.ShowEntries
                ? new UiText[] { "flightInformation", "plan.tab.loadRoute", "pax.setup.tab" }
                : new UiText[] { "flightInformation", "plan.tab.loadRoute" });
            refreshTabs();
            // 入口が隠れたら、開いている席設定のタブから先頭へ戻す。
            PaxSession.Changed += () => UiThread.Post(() =>
            {
                refreshTabs();
                // Index 2 is the cabin setup tab. Without this reset it would stay visible after
                // its tab item disappears.
                if (!PaxSession.ShowEntries && tabs.SelectedIndex == 2)
                {
                    tabs.SelectedIndex = 0;
                    ShowTab(0);
                }
            });

            // タブ全体を領域に張って表示を切り替える。
            var content = new Flex();
            // Every page fills the same area, and ShowTab keeps only one visible at a time.
            foreach (var page in tabPages) content.Add(page, FlexSize.Fill());
            tabs.SelectedChanged += (s, i) => ShowTab(i);
            tabs.SelectedIndex = 0;
            ShowTab(0);

            // タブ帯の右に由来の切替えとOFPの操作を並べる。
            var header = new Flex { Horizontal = true, Gap = 6 };
            header.Add(tabs, FlexSize.Fill()).Add(sourceStrip, FlexSize.Content).Add(ofpKey, FlexSize.Content);
            // 帯は固定高にし、残りをタブの内容に充てる。
            var rootPanel = new Flex { Gap = 4 };
            rootPanel.Add(header, FlexSize.Px(27f)).Add(content, FlexSize.Fill());
            Content = new SkPanel { Content = rootPanel };

            // FillPlan is also called directly below, because Changed only fires on later updates.
            SimBrief.Changed += (s, e) => UiThread.Post(FillPlan);
            FillPlan();
            ShowSource();
        }

        // MyBriefに接続中で、手入力でない計画のときだけ由来の切替えを出す。
        private void ShowSource()
        {
            var current = Plan;
            // Hidden when the link is offline, when there is no plan, or when the plan was entered
            // by hand.
            sourceStrip.Visible = myBrief.Connected && current != null && !current.Manual;
            settingSource = true;
            // A null plan or a SimBrief plan both select index 0.
            sourceStrip.SelectedIndex = current?.Source == PlanSource.MyBrief ? 1 : 0;
            settingSource = false;
        }

        // 計画の由来を切り替え、失敗したら理由に応じた文を出す。
        private async void SwitchSource(PlanSource source)
        {
            var current = Plan;
            // If there is no plan, current?.Source is null, so any requested source continues.
            if (current?.Source == source) return;
            // 飛行中に由来を変えるときは確認を取る。
            var ground = simHost.Var("S:SIM ON GROUND|Bool");
            // Confirmation is asked only when the sim is running and the variable reads 0, meaning
            // not on ground. A missing value skips it.
            if (simHost.Running && ground.HasValue && ground.Value == 0 &&
                !Dialogs.Confirm(Tr.T("plan.source.confirmTitle"), Tr.T("plan.source.confirmText"),
                    owner: FindForm()))
            {
                // On cancel the strip still shows the user's click, so it is reset to the actual
                // source.
                ShowSource();
                return;
            }
            BackendResult<FlightPlan> result = await functions.SwitchSourceAsync(source);
            // A "busy" reason and success both pass silently. Other reasons pick a message, and
            // unknown ones get the generic text.
            if (!result.Success && result.Reason != "busy")
            {
                var title = Tr.T("plan.source.failedTitle");
                string text;
                switch (result.Reason)
                {
                    case "mybrief_no_plan":
                        text = Tr.T("plan.source.noPlan");
                        break;
                    case "mybrief_offline":
                        text = Tr.T("plan.source.offline");
                        break;
                    default:
                        text = Tr.T("plan.source.failed");
                        break;
                }
                Dialogs.Error(title, text, owner: FindForm());
            }
            // Runs on every path past the dialog, so the strip reflects whatever source is current
            // after the call.
            ShowSource();
        }

        private static FlightPlan Plan => SimBrief.Current;
        private void AddField(KeyValueGrid grid, string key, Func<FlightPlan, string> value)
        {
            // The key serves as both row id and label text, and "--" shows until FillPlan sets a
            // value.
            grid.Add(key, key, "--");
            fields.Add(new Field { Grid = grid, Key = key, Value = value });
        }

        private void ShowTab(int index)
        {
            // An index outside 0..2 hides all pages.
            for (var i = 0; i < tabPages.Length; i++) tabPages[i].Visible = i == index;
        }
        /// <summary>
        /// Airline and number are joined, for example "ABC" and "123" give "ABC123". A blank
        /// FlightNumber returns the callsign instead.
        /// </summary>
        private static string FlightTitle(FlightPlan p)
        {
            if (p == null) return "";
            var number = p.Airline + p.FlightNumber;
            return string.IsNullOrWhiteSpace(p.FlightNumber) ? p.Callsign : number;
        }
        private static string Or(string value) => string.IsNullOrWhiteSpace(value) ? "--" : value;
        /// <summary>
        /// Counts space-separated tokens, ignoring repeated spaces: "RJTT  Y56 RJBB" gives 3, and
        /// an empty or missing route gives 0.
        /// </summary>
        private int RouteElementCount()
        {
            var route = Plan?.Route ?? "";
            return route.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        private void FillPlan()
        {
            var plan = Plan;
            // Each selector is invoked only when a plan exists. Otherwise null is passed to the
            // grid for every field.
            foreach (var field in fields) field.Grid.Set(field.Key, plan == null ? null : field.Value(plan));
            ShowSource();
            loadSheet.Display(plan);
            routeView.Text = plan?.Route ?? "";
            // The OFP key is enabled only when the plan carries non-blank OFP text.
            ofpKey.Enabled = !string.IsNullOrWhiteSpace(plan?.Ofp);
            // The route meta text is computed lazily, so its size must be remeasured after the
            // plan changes.
            routeMeta.InvalidateMeasure();
        }

        /// <summary>
        /// Only the load sheet gets an explicit text refresh. The other labels use translation keys
        /// or lazy UiText.
        /// </summary>
        protected override void ApplyTexts() => loadSheet.ApplyTexts();

        private void Copy(string text, string doneKey)
        {
            // Blank text is not copied and no message appears.
            if (string.IsNullOrWhiteSpace(text)) return;
            // A clipboard failure is swallowed and skips the success dialog.
            try { System.Windows.Forms.Clipboard.SetText(text); }
            catch (Exception) { return; }
            Dialogs.Success(Tr.T(doneKey), "", owner: FindForm());
        }

        /// <summary>
        /// Links a grid row key to the selector that reads its value from a plan.
        /// </summary>
        private sealed class Field
        {
            public KeyValueGrid Grid;
            public string Key;
            public Func<FlightPlan, string> Value;
        }
    }
}
