/*
 * Defines the base for pages shown inside the host. It keeps content and a lazily built
 * purchase-lock view as children and shows exactly one of them when a descriptor marks the page as
 * not free. It reapplies that choice when the license changes, and defers text setup to the first
 * NotifyShown and to later language changes.
 */
using System;
using quadaTro.Controls;
using quadaTro.Core.I18n;

namespace quadaTro.Forms;

/// <summary>
/// 外壳中一个功能面板。
///
/// 面板不拥有自己的窗口，而是作为 <see cref="SkElement"/> 交给 <see cref="PageHost"/>，
/// 成为主窗口里的一格可见范围。是否出现在菜单由注册它的功能决定，外壳不关心。
/// </summary>
public class PageBase : SkElement
{
    /// <summary>
    /// Set by the first NotifyShown; language changes before then are ignored.
    /// </summary>
    private bool shown;
    private SkElement content;
    private SkElement purchaseLock;

    /// <summary>订阅界面语言与授权变化：语言改变时刷新文本，授权改变时重新判定购买锁定。</summary>
    public PageBase()
    {
        Tr.LanguageChanged += HandleLanguageChanged;
        // The license change is marshalled to the UI thread because ApplyAccess toggles element
        // visibility.
        Core.Auth.License.Changed += _ => Core.Threading.UiThread.Post(ApplyAccess);
    }

    internal void ApplyAccess()
    {
        // With no descriptor yet, the page counts as unlocked. Example: a paid page, not
        // purchased, gives lockedPage true, so content is hidden and the lock view is shown.
        var lockedPage = Descriptor != null && !Descriptor.Info.Free && !Core.Settings.SubscriptionStatus.IsPurchased();
        // The lock view is built once and then only toggled, so buying later hides it instead of
        // removing it.
        if (lockedPage && purchaseLock == null)
        {
            var column = Layouts.Column(4f);
            column.Add(Layouts.Locked("license.fullRequiredTitle", "license.fullRequiredDesc"));
            purchaseLock = column;
            AddChild(purchaseLock);
        }
        if (purchaseLock != null) purchaseLock.Visible = lockedPage;
        if (content != null) content.Visible = !lockedPage;
    }

    /// <summary>
    /// 面板内容根。设置它会把旧内容摘掉、新内容挂上，并重新应用购买锁定。
    /// 交给宿主（<see cref="PageHost"/>）之前设置即可，也可以之后动态替换。
    /// </summary>
    protected SkElement Content
    {
        get => content;
        set
        {
            // The old content is detached before the new content is attached, so at most one
            // content child exists; assigning null just removes it.
            if (content != null) RemoveChild(content);
            content = value;
            if (value != null) AddChild(value);
            ApplyAccess();
        }
    }

    /// <summary>由导航器注入的描述符。</summary>
    public PageDescriptor Descriptor { get; internal set; }

    /// <summary>
    /// 面板在侧栏菜单中的可见性由自身逻辑控制；不依赖其它面板的引用。
    /// </summary>
    public event EventHandler<bool> MenuVisibilityRequested;

    /// <summary>面板请求自己被选中。</summary>
    public event EventHandler ActivationRequested;

    protected void RequestMenuVisible(bool visible) => MenuVisibilityRequested?.Invoke(this, visible);

    protected void RequestActivation() => ActivationRequested?.Invoke(this, EventArgs.Empty);

    /// <summary>第一次被选中时触发，类比一般表单的 Load。</summary>
    protected virtual void OnFirstShown() { }

    /// <summary>每次被选中时的回调。</summary>
    public virtual void OnActivated() { }

    /// <summary>被换掉时的回调。</summary>
    public virtual void OnDeactivated() { }

    /// <summary>按当前语言刷新文本；首次显示与语言改变时调用。</summary>
    protected virtual void ApplyTexts() { }

    /// <summary>内部由导航器调用：区分"首次被选中"与"再次被选中"。</summary>
    internal void NotifyShown()
    {
        // Guards one-time setup: texts and OnFirstShown run once per instance, however often the
        // page is navigated to.
        if (shown) return;
        shown = true;
        // Texts are applied before OnFirstShown, so that override sees translated text.
        ApplyTexts();
        OnFirstShown();
    }

    private void HandleLanguageChanged(object sender, EventArgs e)
    {
        if (shown) ApplyTexts();
    }
}
