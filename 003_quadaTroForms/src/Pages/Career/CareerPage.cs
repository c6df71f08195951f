/*
 * Hosts career mode, with a tab strip of ten modules on the left and a stack on the right. The
 * stack holds a loading label, an error box with retry, the setup view, an exam-in-progress box
 * and every module view, all built once and kept alive. ShowState decides which one is visible
 * from the store's LoadState, any active licence exam and the selected tab. Refresh updates the
 * nav badges and then defers to ShowState. Store PropertyChanged events drive both, plus the
 * status message line and the settlement dialog; loading starts on first show.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Data;
using quadaTro.Core.I18n;
using quadaTro.Core.State;
using quadaTro.Functions.Airport;
using quadaTro.Functions.Career;
using quadaTro.Functions.Plan;

namespace quadaTro.Forms.Pages.Career;

/// <summary>
/// 生涯模式壳层：左侧模块导航（SkTabStrip），右侧当前模块页（全部预先构建并常驻）。
/// </summary>
[Page("career", "career", 6, Icon = "BriefcaseOutline")]
public sealed class CareerPage : PageBase
{
    /// <summary>
    /// ModuleKeys, ModuleTitles and views are parallel by index: tab i shows views[i], so the order
    /// of views.Add in the constructor must match. Keys are looked up with Array.IndexOf for badges
    /// and navigation.
    /// </summary>
    private static readonly string[] ModuleKeys =
    [ "dashboard", "mail", "job", "company", "licenses", "shop", "market", "stats", "achievements", "settings" ];

    private static readonly string[] ModuleTitles =
    [ "career.dashboard", "career.mail", "career.job", "career.company", "career.licenses", "career.shop", "career.market", "career.stats", "career.achievements", "career.settings" ];

    private readonly CareerStore store;
    private readonly CareerFunctions functions;
    private readonly SkTabStrip modules;
    private readonly Flex navCol;
    private readonly SkLabel loading;
    private readonly SkLabel message;
    private readonly Flex errorBox;
    private readonly Flex examBox;
    private readonly SkAlert errorAlert;
    private readonly SkAlert examAlert;
    private readonly SetupView setup;
    private readonly Flex host;
    private readonly List<CareerView> views = [];

    public CareerPage(CareerStore store, CareerFunctions functions, PlanFunctions planFunctions,
        FlightPlanStore planStore, AirportFunctions airports, IAirlineDirectory airlines)
    {
        this.store = store;
        this.functions = functions;
        modules = new SkTabStrip { Style = SkStripStyle.Soft, FontPx = 10f, Gap = 3f, Pad = 3f, BadgeReserve = "99+" };
        modules.SetItems(ModuleTitles.Select(k => (UiText)k));
        modules.SelectedIndex = 0;
        // Switching tabs reruns ShowState, which shows and renders only the chosen view.
        modules.SelectedChanged += (_, _) => ShowState();

        loading = new SkLabel { Text = (UiText)"career.loading", Align = ContentAlignment.MiddleCenter };
        errorAlert = new SkAlert { Kind = Kind.Danger, Title = (UiText)"career.loadFailed" };
        var retry = Ui.Button((UiText)"retry", "RefreshOutline");
        // Reload results arrive through store change events, not through this handler.
        retry.Click += async (_, _) => await functions.ReloadAsync();
        errorBox = new Flex { Gap = 6f };
        errorBox.Add(errorAlert, FlexSize.Content).Add(retry, FlexSize.Px(27)).Add(new Flex(), FlexSize.Fill(1f));
        examAlert = new SkAlert { Kind = Kind.Warning, Title = (UiText)"career.examInProgressTitle", Text = (UiText)"career.examInProgressHint" };
        var abandon = Ui.Danger((UiText)"career.examAbandon", "CloseCircleOutline");
        abandon.Click += async (_, _) =>
        {
            // Cancelling the confirmation returns without touching the exam.
            if (!Dialogs.Confirm(Tr.T("career.examAbandon"), Tr.T("career.exam.abandonConfirm"),
                Tr.T("career.examAbandon"), null, danger: true, owner: FindForm())) return;
            // The button stays disabled while the call runs, so it cannot be fired twice, and
            // finally re-enables it even if the call throws.
            abandon.Enabled = false;
            try { await functions.AbandonExamAsync(); } finally { abandon.Enabled = true; }
        };
        examBox = new Flex { Gap = 6f };
        examBox.Add(examAlert, FlexSize.Content).Add(abandon, FlexSize.Px(27)).Add(new Flex(), FlexSize.Fill(1f));
        setup = new SetupView(functions, store);

        // 构建各模块页（构建后常驻以保持滚动位置）
        views.Add(new DashboardView(functions, store));
        var mailView = new MailView(functions, store);
        // MailView can ask for a module by key. An unknown key leaves the selection as it is, but
        // ShowState still runs.
        mailView.NavigateRequested += key =>
        {
            var idx = Array.IndexOf(ModuleKeys, key);
            if (idx >= 0) modules.SelectedIndex = idx;
            ShowState();
        };
        views.Add(mailView);
        views.Add(new JobView(functions, store, planFunctions, planStore, airports, airlines));
        views.Add(new CompanyView(functions, store));
        views.Add(new LicensesView(functions, store));
        views.Add(new ShopView(functions, store));
        views.Add(new MarketView(functions, store));
        views.Add(new StatsView(functions, store));
        views.Add(new AchievementsView(functions, store));
        views.Add(new SettingsView(functions, store));

        host = new Flex();
        // All state panels and views share the host with Fill sizing; ShowState's visibility flags
        // decide which one occupies it.
        host.Add(loading, FlexSize.Fill(1f)).Add(errorBox, FlexSize.Fill(1f)).Add(setup, FlexSize.Fill(1f)).Add(examBox, FlexSize.Fill(1f));
        foreach (var v in views) host.Add(v, FlexSize.Fill(1f));

        message = new SkLabel { FontPx = 10f, Visible = false };
        var right = new Flex { Gap = 4f };
        navCol = new Flex();
        // 模块导航仅 10 项，无需滚动；直接铺在窄列里由列的固有宽度决定。
        navCol.Add(modules, FlexSize.Content);
        var body = new Flex { Horizontal = true, Gap = 4f };
        body.Add(navCol, FlexSize.Content).Add(host, FlexSize.Fill(1f));
        right.Add(body, FlexSize.Fill(1f))
             .Add(message, FlexSize.Px(14));
        Content = right;

        // Subscribing before the first ShowState means the initial state is drawn now and every
        // later change is picked up.
        store.PropertyChanged += OnStoreChanged;
        ShowState();
    }

    /// <summary>
    /// The loaded save arrives through LoadState and Save change events, which OnStoreChanged turns
    /// into ShowState or Refresh.
    /// </summary>
    protected override async void OnFirstShown() => await functions.LoadAsync();

    public override void OnActivated()
    {
        base.OnActivated();
        // Content and badges are refreshed only when Ready; a settlement deferred while the page
        // was hidden is shown afterwards.
        if (store.LoadState == CareerLoadState.Ready) Refresh();
        ShowPendingSettlement();
    }

    /// <summary>结算弹窗要模态居中到本窗口。</summary>
    private void ShowPendingSettlement()
    {
        var settlement = store.Settlement;
        if (settlement == null) return;
        // Cleared before the dialog, so a second call through OnActivated or the change event
        // finds null and returns. The job tab is selected first so it sits behind the modal.
        store.Settlement = null;
        modules.SelectedIndex = Array.IndexOf(ModuleKeys, "job");
        ShowState();
        SettlementDialog.Show(settlement, FindForm());
    }

    protected override void ApplyTexts() => Refresh();

    private void OnStoreChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(CareerStore.LoadState):
            case nameof(CareerStore.Error):
                // LoadState and Error change which panel is shown, while Save and Offers need
                // badges and module content refreshed.
                ShowState(); break;
            case nameof(CareerStore.Save):
            case nameof(CareerStore.Offers):
                Refresh(); break;
            case nameof(CareerStore.Message):
            case nameof(CareerStore.MessageIsError):
                // An empty message hides the line; non-error messages are drawn dimmed.
                message.Text = string.IsNullOrEmpty(store.Message) ? UiText.Raw("") : (UiText)store.Message;
                message.Dim = !store.MessageIsError;
                message.Visible = !string.IsNullOrEmpty(store.Message);
                InvalidateMeasure();
                break;
            // A settlement arriving while the page is hidden stays in the store until OnActivated
            // picks it up.
            case nameof(CareerStore.Settlement):
                // 不可见时弹窗延后到本页激活（OnActivated）再弹，确保模态居中到本窗口
                if (Visible) ShowPendingSettlement();
                break;
        }
    }

    private void ShowState()
    {
        var ready = store.LoadState == CareerLoadState.Ready;
        // An exam counts only when Ready and the session's Active is true; a null Save or session
        // means no exam.
        var examing = ready && store.Save?.LicenseExamSession?.Active == true;
        loading.Visible = store.LoadState == CareerLoadState.Loading;
        errorBox.Visible = store.LoadState == CareerLoadState.Failed;
        // Set on every pass, even while the error box is hidden.
        errorAlert.Text = UiText.Raw(Tr.T("career.loadFailedDetail") + "\n" + store.Error);
        setup.Visible = store.LoadState == CareerLoadState.NeedSetup;
        examBox.Visible = examing;
        // 考试中：锁死为只读单页（无导航、只有放弃考试）
        navCol.Visible = ready && !examing;
        // At most one module view is visible: Ready, no exam and SelectedIndex 2 shows only the
        // job view.
        for (var i = 0; i < views.Count; i++) views[i].Visible = ready && !examing && i == modules.SelectedIndex;
        if (store.LoadState == CareerLoadState.NeedSetup) setup.Show(null);
        // The range check skips rendering when no tab is selected (index -1).
        if (ready && !examing && modules.SelectedIndex >= 0 && modules.SelectedIndex < views.Count)
        {
            views[modules.SelectedIndex].Show(store.Save);
            // Activated runs on every ShowState, so each Save change reruns it for the current
            // view.
            views[modules.SelectedIndex].Activated();
        }
        if (examing)
        {
            var e = store.Save.LicenseExamSession;
            // Shows the exam's type rating, flight number and route above the hint.
            examAlert.Text = UiText.Raw(e.TypeRatingCode + "  " + e.FlightNumber + "  " + e.Dep + " - " + e.Arr + "\n"
                + Tr.T("career.examInProgressHint"));
        }
        InvalidateMeasure();
    }

    private void Refresh()
    {
        // 导航角标：邮箱未读、可领成就（达成未领取）、可领每日挑战
        var unread = CareerEngine.UnreadMail(store.Save);
        // Example: 150 unread gives "99+", 7 gives "7", and 0 passes null, which clears the badge.
        modules.SetBadge(Array.IndexOf(ModuleKeys, "mail"), unread > 0 ? (unread > 99 ? "99+" : unread.ToString()) : null);
        // Counts achievements that are unlocked but not claimed, the same rows that show a claim
        // button; a null Save or list gives 0.
        var claimable = store.Save?.Achievements?.Count(a => a.Unlocked && !a.Claimed) ?? 0;
        modules.SetBadge(Array.IndexOf(ModuleKeys, "achievements"), claimable > 0 ? claimable.ToString() : null);
        var chall = CareerEngine.ClaimableChallenges(store.Save);
        modules.SetBadge(Array.IndexOf(ModuleKeys, "dashboard"), chall > 0 ? chall.ToString() : null);

        // In NeedSetup only the setup view is re-rendered and ShowState is skipped.
        if (store.LoadState == CareerLoadState.NeedSetup)
        {
            setup.Show(null);
            return;
        }
        ShowState();
    }
}
