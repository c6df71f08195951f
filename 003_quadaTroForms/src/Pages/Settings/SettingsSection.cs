using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using quadaTro.Controls;
using quadaTro.Core.Auth;

namespace quadaTro.Forms.Pages.Settings;

/// <summary>
/// 앱의 모든 설정 폼. 하나의 <see cref="PageAttribute"/> 페이지(settings) 안에서 표시되며,
/// 좌측 네비게이션(<see cref="SkTabStrip"/>)으로 하위 화면을 전환합니다.
/// </summary>
[Page("settings", "settings", 13, Icon = "SettingsOutline", HiddenByDefault = true, Free = true)]
public sealed class SettingsPage : PageBase
{
    readonly Flex host;
    readonly SkTabStrip nav;
    readonly Dictionary<string, SettingsSection> sections = new();
    SettingsSection? current;
    string? currentKey;
    List<(SectionAttribute Section, Type Type)> visible = new();
    readonly Core.Data.IResourceDownloads? resources;

    public SettingsPage(Core.State.SettingsStore store, Functions.Raas.RaasModule raas, Core.Sim.ISimHost sim, Core.Speech.ISpeechSynthesizer speech,
        Core.Web.IWebAccess webAccess, Mirror.WebMirror mirror, Functions.GroundComms.GroundCommsModule groundComms,
        Core.Gsx.IGsxState gsx, Core.Gsx.IGsxInstallation gsxInstallation, Overlays.C2gSubtitleOverlay subtitle,
        Core.Data.IResourceDownloads resources, Functions.Landing.LandingRecordingFunctions landingRecording,
        Core.State.LandingRecordingStore landingRecordingStore, Core.Speech.IAdvancedSpeech advancedSpeech,
        Functions.FirstOfficer.FirstOfficerModule firstOfficer, Functions.Replay.ReplayFunctions replay, Core.Panels.IPanelProfiles panelProfiles,
        Functions.History.FlightLogFunctions flightLog, Core.Panels.IPanelStream panelStream, ILicenseService licenses,
        Functions.Diagnostics.BugReportService bugReports, Functions.Weather.Inject.WeatherModule weather)
    {
        this.resources = resources;
        SettingsSection.Weather = weather;
        SettingsSection.BugReports = bugReports;
        SettingsSection.Licenses = licenses;
        SettingsSection.FlightLog = flightLog;
        SettingsSection.PanelProfiles = panelProfiles;
        SettingsSection.PanelStream = panelStream;
        SettingsSection.Replay = replay;
        SettingsSection.FirstOfficer = firstOfficer;
        SettingsSection.AdvancedSpeech = advancedSpeech;
        SettingsSection.LandingRecording = landingRecording;
        SettingsSection.LandingRecordingStore = landingRecordingStore;
        SettingsSection.Resources = resources;
        SettingsSection.Subtitle = subtitle;
        SettingsSection.GroundComms = groundComms;
        SettingsSection.Gsx = gsx;
        SettingsSection.GsxInstallation = gsxInstallation;
        SettingsSection.WebAccess = webAccess;
        SettingsSection.Mirror = mirror;
        SettingsSection.Speech = speech;
        SettingsSection.Raas = raas;
        SettingsSection.Sim = sim;
        SettingsSection.Shared = store.Current;

        nav = new SkTabStrip { Style = SkStripStyle.Nav, FontPx = 10f, Gap = 3f, Pad = 3f };
        nav.SelectedChanged += (_, i) => { if (i >= 0 && i < visible.Count) Show(visible[i].Section.Key); };

        var navCol = Layouts.VStack(0);
        navCol.Add(nav, FlexSize.Content);

        host = new Flex();
        var row = new Flex { Horizontal = true, Gap = 4 };
        row.Add(navCol, FlexSize.Px(128), 0f).Add(host, FlexSize.Fill(1f), 0f);
        Content = row;

        SettingsSection.RebuildRequested += Rebuild;
        RebuildNav();
        License.Changed += _ => Core.Threading.UiThread.Post(delegate { RebuildNav(); UpdateDot(); });
        if (resources is not null)
        {
            resources.Changed += () => Core.Threading.UiThread.Post(UpdateDot);
            UpdateDot();
            // Only the first fetch is triggered here; the continuation reads the exception so a
            // failed refresh is not left unobserved.
            if (resources.Items.Count == 0) resources.RefreshAsync().ContinueWith(t => _ = t.Exception, System.Threading.Tasks.TaskScheduler.Default);
        }
    }

    void RebuildNav()
    {
        // Recomputed on every license change, since DLC ownership decides which tabs are visible.
        var sections = SettingsSection.All.Where(x => x.Attribute.IsVisible).ToList();
        // Same keys in the same order means the tabs are unchanged, so skip resetting them; this
        // keeps the selection and built sections in place.
        if (sections.Select(x => x.Attribute.Key).SequenceEqual(visible.Select(x => x.Section.Key)) && nav.Count == sections.Count) return;
        // Dots are index-based, so clear them before the item list shifts; UpdateDot sets the
        // resource dot again afterwards.
        for (int i = 0; i < nav.Count; i++) nav.SetDot(i, false);
        visible = sections;
        nav.SetItems(visible.Select(x => (UiText) x.Section.TitleKey));
        // Keep the open section if it is still visible; if it disappeared (for example a DLC was
        // lost), fall back to the first tab, or to -1 when no tab is visible.
        int idx = visible.FindIndex(x => x.Section.Key == currentKey);
        if (idx < 0 && visible.Count > 0) idx = 0;
        nav.SelectedIndex = idx;
        if (idx >= 0) Show(visible[idx].Section.Key);
    }

    /// <summary>리소스에 미설치/실패/일부 설치 항목이 있으면 설정 메뉴의 리소스 탭에 빨간 점을 표시. 구독 전용 항목은 구독이 활성일 때만 셉니다.</summary>
    void UpdateDot()
    {
        if (resources is null) return;
        // Looked up by key rather than index because the resource tab's position moves as DLC tabs
        // appear or disappear.
        int idx = visible.FindIndex(x => x.Section.Key == "resource");
        if (idx >= 0) nav.SetDot(idx, HasPendingResources(resources));
    }

    static bool HasPendingResources(Core.Data.IResourceDownloads resources)
        => resources.Items.Any(i => (i.State == Core.Data.ResourceState.NotInstalled || i.State == Core.Data.ResourceState.Failed || i.State == Core.Data.ResourceState.Partial)
                                    && (!i.SubscriptionOnly || Core.Settings.SubscriptionStatus.IsActive()));

    void Rebuild(SettingsSection section)
    {
        // Reverse lookup by instance; a section that was never registered here (key null) is
        // ignored.
        var key = this.sections.FirstOrDefault(kv => kv.Value == section).Key;
        if (key is null) return;
        this.sections.Remove(key);
        // Dropping the cached instance makes Show create a fresh one, so Build runs again with the
        // restored values.
        host.Remove(section);
        if (current == section) current = null;
        Show(key);
    }

    void Show(string key)
    {
        // Keys of hidden tabs are refused, so a stale key cannot show a section the user no longer
        // has access to.
        if (!visible.Any(x => x.Section.Key == key)) return;
        if (!sections.TryGetValue(key, out var section))
        {
            foreach (var (attribute, type) in visible)
                if (attribute.Key == key) section = (SettingsSection) Activator.CreateInstance(type)!;
            if (section is null) return;
            // host 에 넣기 전에 숨겨 두어 비활성 섹션이 겹쳐 보이지 않게 합니다.
            section.Visible = false;
            sections[key] = section;
            host.Add(section, FlexSize.Fill(1f), 0f);
        }
        currentKey = key;
        // Reselecting the current tab only updates currentKey; the build and visibility swap are
        // skipped.
        if (section == current) return;
        // Built before it is shown, so the first display already contains its content.
        section.EnsureBuilt();
        if (current is not null) current.Visible = false;
        current = section;
        section.Visible = true;
    }
}

/// <summary>
/// 설정 폼 하나를 선언하는 특성. 키·제목 i18n 키·아이콘·순서와 잠금 방식을 지정하며,
/// <see cref="SettingsPage"/>의 좌측 네비 탭으로 표시됩니다.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
internal sealed class SectionAttribute : Attribute
{
    public SectionAttribute(string key, string titleKey, string icon, int order)
    {
        Key = key; TitleKey = titleKey; Icon = icon; Order = order;
    }
    /// <summary>탭의 고유 키. 탭이 같은 순서일 때는 이 키로 정렬됩니다.</summary>
    public string Key { get; }
    /// <summary>탭에 표시할 제목의 i18n 키.</summary>
    public string TitleKey { get; }
    /// <summary>섹션의 아이콘 이름.</summary>
    public string Icon { get; }
    /// <summary>탭 간 정렬 순서(작은 값이 앞).</summary>
    public int Order { get; }
    /// <summary>구매하지 않았어도(IsPurchased false) 잠그지 않고 내용을 보여 주려면 true.</summary>
    public bool Free { get; set; }
    /// <summary>구독 잠금 문구 접두사. 제목/설명은 각각 [P]Title, [P]Desc 를 사용합니다.</summary>
    public string? SubscriptionLock { get; set; }
    /// <summary>DLC 키(<see cref="quadaTro.Core.Auth.Dlc"/>). 소유하지 않으면 <see cref="DlcLock"/> 가 없을 때 탭을 숨기고, 있으면 잠금 문구를 표시.</summary>
    public string? Dlc { get; set; }
    /// <summary><see cref="Dlc"/> 가 선언됐을 때 미소유 DLC 에 표시할 잠금 문구 접두사.</summary>
    public string? DlcLock { get; set; }

    /// <summary>
    /// A DLC tab with a lock message stays visible so it can explain the lock; without one, it is
    /// hidden until the DLC is owned.
    /// </summary>
    public bool IsVisible => Dlc is null || DlcLock is not null || Core.Auth.Dlc.Owns(Dlc);
}

/// <summary>설정 폼 하나. 하나의 Page(settings) 안의 좌측 네비 탭(TabItem)과 1:1입니다. 내용은 <see cref="EnsureBuilt"/>로 처음 표시될 때 만듭니다.</summary>
internal abstract class SettingsSection : SkElement
{
    readonly ScrollStack stack;
    readonly bool free;
    readonly string? subscriptionLock;
    readonly string? dlc;
    readonly string? dlcLock;
    SkElement? purchaseLock;
    SkElement body;
    bool built;
    Flex? topRow;

    protected abstract void Build();

    protected SettingsSection()
    {
        stack = Layouts.VStack(4);
        body = stack;
        AddChild(stack);
        var attr = GetType().GetCustomAttribute<SectionAttribute>();
        free = attr?.Free ?? false;
        subscriptionLock = attr?.SubscriptionLock;
        dlc = attr?.Dlc;
        dlcLock = attr?.DlcLock;
        // Texts are refreshed only after Build has run; before that there is nothing to update.
        Core.I18n.Tr.LanguageChanged += (_, _) => { if (built) ApplyTexts(); };
        // License events are marshalled to the UI thread before changing visibility.
        License.Changed += _ => Core.Threading.UiThread.Post(ApplyAccess);
        ApplyAccess();
    }

    /// <summary>DLC·구독·구매 상태에 따라 잠금 안내와 본문 표시를 전환합니다. 라이선스가 바뀌면 다시 호출됩니다.</summary>
    void ApplyAccess()
    {
        // Precedence: a DLC key alone decides the lock, then a subscription lock, and otherwise a
        // purchase is needed unless the section is Free.
        var locked = dlc is not null ? !Dlc.Owns(dlc) : subscriptionLock is not null ? !Core.Settings.SubscriptionStatus.IsActive() : !free && !Core.Settings.SubscriptionStatus.IsPurchased();
        // The lock panel is created once and then only toggled, so repeated license changes do not
        // stack panels.
        if (locked && purchaseLock is null)
        {
            var column = Layouts.Column(4f);
            if (dlc is not null)
            {
                // A DLC section with no DlcLock gets an empty column; such a tab is hidden by
                // IsVisible anyway.
                if (dlcLock is not null) column.Add(Layouts.Locked((UiText) (dlcLock + "Title"), (UiText) (dlcLock + "Desc")));
            }
            else column.Add(subscriptionLock is not null ? Layouts.Locked((UiText) (subscriptionLock + "Title"), (UiText) (subscriptionLock + "Desc")) : Layouts.Locked((UiText) "license.fullRequiredTitle", (UiText) "license.fullRequiredDesc"));
            purchaseLock = column;
            AddChild(purchaseLock);
        }
        if (purchaseLock is not null) purchaseLock.Visible = locked;
        // body is either the card stack or the custom layout, so both kinds of section are hidden
        // the same way.
        body.Visible = !locked;
    }
    protected virtual void ApplyTexts() { }

    protected static Core.Settings.UserSettings Settings => Shared;
    internal static Functions.Raas.RaasModule Raas { get; set; } = null!;
    internal static Core.Auth.ILicenseService Licenses { get; set; } = null!;
    internal static Core.Speech.ISpeechSynthesizer Speech { get; set; } = null!;
    internal static Functions.FirstOfficer.FirstOfficerModule FirstOfficer { get; set; } = null!;
    internal static Core.Speech.IAdvancedSpeech AdvancedSpeech { get; set; } = null!;
    internal static Core.Web.IWebAccess WebAccess { get; set; } = null!;
    internal static Mirror.WebMirror Mirror { get; set; } = null!;
    internal static Core.Sim.ISimHost Sim { get; set; } = null!;
    internal static Core.Panels.IPanelProfiles PanelProfiles { get; set; } = null!;
    internal static Core.Panels.IPanelStream PanelStream { get; set; } = null!;
    internal static Functions.GroundComms.GroundCommsModule GroundComms { get; set; } = null!;
    internal static Core.Gsx.IGsxState Gsx { get; set; } = null!;
    internal static Core.Gsx.IGsxInstallation GsxInstallation { get; set; } = null!;
    internal static Overlays.C2gSubtitleOverlay Subtitle { get; set; } = null!;
    internal static Core.Data.IResourceDownloads Resources { get; set; } = null!;
    internal static Functions.Landing.LandingRecordingFunctions LandingRecording { get; set; } = null!;
    internal static Core.State.LandingRecordingStore LandingRecordingStore { get; set; } = null!;
    internal static Functions.Replay.ReplayFunctions Replay { get; set; } = null!;
    internal static Functions.History.FlightLogFunctions FlightLog { get; set; } = null!;
    internal static Functions.Diagnostics.BugReportService BugReports { get; set; } = null!;
    internal static Functions.Weather.Inject.WeatherModule Weather { get; set; } = null!;

    internal static Core.Settings.UserSettings Shared { get; set; } = new();

    public static IReadOnlyList<(SectionAttribute Attribute, Type Type)> All { get; } =
        typeof(SettingsSection).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && typeof(SettingsSection).IsAssignableFrom(t))
            .Select(t => (Attribute: t.GetCustomAttribute<SectionAttribute>(), Type: t))
            .Where(x => x.Attribute is not null)
            .OrderBy(x => x.Attribute!.Order).ThenBy(x => x.Attribute!.Key, StringComparer.Ordinal)
            .ToList()!;

    /// <summary>
    /// 폼을 처음 표시할 때 실제로 내용을 채웁니다.
    /// - Build()/AddCard() 는 SkElement 트리 객체를 만듭니다. 모든 폼이 생성자에서 만들어지면 실행 비용이 크기 때문에 요소가 필요한 시점에 생성합니다.
    /// - 초기화 코드는 해당 시점에 필요한 요소만 처리합니다.
    /// </summary>
    public void EnsureBuilt()
    {
        if (built) return;
        // Set before Build so that a rebuild triggered during Build cannot run it twice.
        built = true;
        // The reset row is added first so it sits at the top of the stack above the cards.
        if (CanReset) AddResetRow();
        Build();
    }

    /// <summary>기본값으로 되돌릴 <see cref="Settings"/> 속성 이름 목록.
    /// - null/빈 배열: <see cref="HasExtraDefaults"/> 가 false 면 "기본값으로 되돌리기" 버튼을 만들지 않습니다.
    /// - UserSettings 의 공개 읽기/쓰기 속성 이름을 하나라도 반환하면 행을 자동 생성</summary>
    protected virtual string[]? ResetKeys => null;

    /// <summary>ResetKeys 외에 <see cref="ResetExtra"/> 로 되돌릴 값이 있으면 true. ResetKeys 가 비어 있어도 버튼 행을 만듭니다.</summary>
    protected virtual bool HasExtraDefaults => false;

    /// <summary>ResetKeys 처리 뒤 추가로 기본값을 되돌립니다(컬렉션 등).</summary>
    protected virtual void ResetExtra() { }

    /// <summary>
    /// Only scaffold sections get the reset row; after UseCustomLayout the stack is no longer
    /// shown.
    /// </summary>
    bool CanReset => ReferenceEquals(body, stack) && ((ResetKeys?.Length ?? 0) > 0 || HasExtraDefaults);

    /// <summary>폼이 자신을 다시 만들어 달라고 요청(기본값으로 되돌리기 즉시 반영용). 부모가 이 폼만 새로 만듭니다.</summary>
    internal static event Action<SettingsSection>? RebuildRequested;
    /// <summary>
    /// The event is static: SettingsPage finds the sender among its cached sections and replaces
    /// it.
    /// </summary>
    protected void RequestRebuild() => RebuildRequested?.Invoke(this);

    /// <summary>폼 머리글에 "기본값으로 되돌리기" 버튼 행을 추가.</summary>
    void AddResetRow()
    {
        var reset = Ui.Button((UiText) "settings.resetDefaults", "RefreshOutline");
        reset.Click += (_, _) =>
        {
            if (!Dialogs.Confirm(Core.I18n.Tr.T("settings.resetDefaults"), Core.I18n.Tr.T("settings.resetDefaultsConfirm"), null, null, false, FindForm())) return;
            ResetToDefaults();
            RebuildRequested?.Invoke(this);
        };
        var row = new Flex { Horizontal = true, Gap = 8f };
        row.Add(new Flex(), FlexSize.Fill(1f), 0f).Add(reset, FlexSize.Content, 0f);
        stack.Add(row);
        topRow = row;
    }

    /// <summary>폼 머리글 오른쪽 행에 추가 컨트롤을 붙입니다. 행이 없으면 새로 만듭니다.</summary>
    protected void AddTopRight(SkElement element, float height = 0f)
    {
        if (topRow is null)
        {
            topRow = new Flex { Horizontal = true, Gap = 8f };
            topRow.Add(new Flex(), FlexSize.Fill(1f), 0f);
            stack.Add(topRow);
        }
        topRow.Add(element, FlexSize.Content, height);
    }

    /// <summary>ResetKeys 에 해당하는 Settings 값을 기본값으로 되돌리고 ResetExtra() 를 호출.</summary>
    void ResetToDefaults()
    {
        var keys = ResetKeys;
        // With no keys, only ResetExtra runs; this is the HasExtraDefaults-only case.
        if (keys is not { Length: > 0 }) { ResetExtra(); return; }
        // A new UserSettings supplies the defaults, so the defaults are whatever its initializers
        // set.
        var defaults = new Core.Settings.UserSettings();
        foreach (var key in keys)
        {
            var property = typeof(Core.Settings.UserSettings).GetProperty(key, BindingFlags.Instance | BindingFlags.Public);
            // Unknown names and read-only or write-only properties are skipped silently, so a
            // misspelled key just resets nothing.
            if (property is null || !property.CanRead || !property.CanWrite) continue;
            // Values go onto the shared instance, so every section that reads Settings sees the
            // reset.
            try { property.SetValue(Settings, property.GetValue(defaults)); } catch { /* 타입 불일치 등은 건너뜀 */ }
        }
        ResetExtra();
    }

    /// <summary>Build()의 AddCard() 스캐폴드 대신 자체 본문을 쓰는 맞춤 폼을 설정합니다. 구독 잠금은 공통으로 유지되며
    /// 잠김 상태에서는 자체 본문이 숨겨지고 잠금 안내만 표시됩니다.</summary>
    protected void UseCustomLayout(SkElement content)
    {
        // Called from Build after AddResetRow, so the reset row leaves with the stack; CanReset
        // then stays false.
        RemoveChild(stack);
        AddChild(content);
        body = content;
        // Rerun so the new body gets the current lock state; the old stack's visibility no longer
        // matters.
        ApplyAccess();
    }

    protected FormPanel AddCard(UiText title)
    {
        var card = new Card { Title = title };
        var panel = new FormPanel(190);
        card.Body.Add(panel);
        stack.Add(card);
        // AddCustomCard does not record its card here, so Cards holds only AddCard cards.
        cards.Add(card);
        return panel;
    }

    readonly List<Card> cards = new();

    /// <summary>이 폼이 AddCard() 로 만든 카드 목록.</summary>
    protected IReadOnlyList<Card> Cards => cards;
    protected void AddBlock(SkElement element) => stack.Add(element);

    /// <summary>카드 제목 + 임의 콘텐츠</summary>
    protected Card AddCustomCard(UiText title, SkElement content)
    {
        var card = new Card { Title = title };
        card.Body.Add(content);
        stack.Add(card);
        return card;
    }

    /// <summary>구독 필요 카드(아이콘 + 제목 + 설명).</summary>
    protected void AddLocked(UiText cardTitle, UiText lockTitle, UiText lockDescription) => AddCustomCard(cardTitle, Layouts.Locked(lockTitle, lockDescription));

    /// <summary>구독이 활성화되지 않았을 때 폼에 표시할 안내 패널. 구독이 활성화되면 자동으로 숨겨집니다.</summary>
    protected void AddSubscriptionNotice(UiText title, UiText description)
    {
        var notice = Layouts.Locked(title, description);
        notice.Visible = !Core.Settings.SubscriptionStatus.IsActive();
        // Each call adds a handler that is never removed; the notice follows subscription changes
        // for the section's lifetime.
        License.Changed += _ => Core.Threading.UiThread.Post(delegate { notice.Visible = !Core.Settings.SubscriptionStatus.IsActive(); });
        stack.Add(notice);
    }

    /// <summary>구독을 사용하지 않을 때는 숨기고 활성화될 때만 표시합니다. 구독 상태가 바뀌면 즉시 반영됩니다.</summary>
    protected void SubscriptionOnly(params SkElement[] elements)
    {
        foreach (var e in elements) e.Visible = Core.Settings.SubscriptionStatus.IsActive();
        // The params array is captured, so later license changes toggle the same elements
        // together.
        License.Changed += _ => Core.Threading.UiThread.Post(delegate { var active = Core.Settings.SubscriptionStatus.IsActive(); foreach (var e in elements) e.Visible = active; });
    }

    /// <summary>SkSelect 교체 가능 항목 목록</summary>
    protected static IList<UiText> Options(params UiText[] items) => items;

    /// <summary>음성 언어 선택 목록. 각 언어 이름은 표시할 때마다 현재 언어로 가져옵니다.</summary>
    protected static IList<UiText> VoiceLanguageOptions(bool withAuto = false, UiText autoText = default)
    {
        var options = new List<UiText>();
        if (withAuto) options.Add(autoText);
        foreach (var code in Core.Settings.VoiceLanguages.Codes)
        {
            // Copied into a local so each lambda keeps its own language code.
            var localizedCode = code;
            // Resolved lazily, so the names follow later UI language changes without rebuilding
            // the list.
            options.Add(UiText.From(() => Core.Settings.VoiceLanguages.DisplayName(localizedCode)));
        }
        return options;
    }

    /// <summary>Options(...) 에서 값의 인덱스. 없으면 0(첫 번째 항목) 반환. 목록이 바뀌어 저장값이 사라진 경우를 위한 안전장치입니다.</summary>
    protected static int IndexOf<T>(IList<T> items, T value)
    {
        int i = items.IndexOf(value);
        // For example, a saved value that is no longer in a three-item list gives index 0 instead
        // of -1.
        return i >= 0 ? i : 0;
    }
}
