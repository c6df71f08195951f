/*
 * Creates each page lazily through dependency injection, tracks which page keys appear in the side
 * menu, and switches the visible page. Pages are created on first Navigate or Get, get their
 * descriptor and purchase lock, are wired so their own requests route back into SetMenuVisible and
 * Navigate, and are then added hidden to the host. Menu visibility and navigation are coupled:
 * hiding the current page's key falls back to the first key still in the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using quadaTro.Controls;
using Microsoft.Extensions.DependencyInjection;
using Serilog;

namespace quadaTro.Forms;

/// <summary>
/// 面板导航器。
///
/// 模块面板由通用的 <c>ComponentRegistry.Pages</c> 自动注册并实例化，不在外壳里
/// 逐个硬编码。导航器只做几件事：按键懒实例化面板、把菜单可见性收拢成集合、切换当前面板。
/// 事件类面板的出现/消失由它们自己的 Store 触发，见 <see cref="PageTriggers"/>。
/// </summary>
public sealed class Navigator
{
    private static readonly ILogger log = Log.ForContext<Navigator>();

    private readonly PageHost host;
    private readonly IServiceProvider services;
    /// <summary>
    /// All page keys are compared case-insensitively, so "Home" and "home" resolve to the same
    /// instance.
    /// </summary>
    private readonly Dictionary<string, PageBase> created = new(StringComparer.OrdinalIgnoreCase);
    private readonly HashSet<string> visibleInMenu;

    public Navigator(PageHost host, IServiceProvider services)
    {
        this.host = host ?? throw new ArgumentNullException(nameof(host));
        this.services = services ?? throw new ArgumentNullException(nameof(services));
        // Starts with every registered page that is not hidden by default.
        visibleInMenu = new HashSet<string>(
            ComponentRegistry.Pages.Where(p => !p.Info.HiddenByDefault).Select(p => p.Key),
            StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>当前显示的面板。</summary>
    public PageBase Current { get; private set; }

    /// <summary>当前面板的键。</summary>
    public string CurrentKey => Current?.Descriptor?.Key;

    /// <summary>当前出现在侧栏菜单里的面板描述符。</summary>
    public IEnumerable<PageDescriptor> MenuPages => ComponentRegistry.Pages.Where(p => visibleInMenu.Contains(p.Key));

    public event EventHandler<string> Navigated;

    /// <summary>
    /// Raised with the key and the new visibility, only when the menu set actually changed.
    /// </summary>
    public event Action<string, bool> MenuVisibilityChanged;

    /// <summary>判断某 key 当前是否在菜单中。</summary>
    public bool IsInMenu(string key) => visibleInMenu.Contains(key);

    /// <summary>
    /// 切换到指定面板；第一次切换到某个面板时才创建它。
    /// 创建时会应用购买锁定判定——Free 为 false 的面板在未购买时显示购买引导。
    /// </summary>
    public bool Navigate(string key)
    {
        var descriptor = ComponentRegistry.FindPage(key);
        // Unknown keys do nothing and report false.
        if (descriptor == null) return false;

        var page = GetOrCreate(descriptor);
        // Re-navigating to the shown page returns true without running deactivate or activate
        // callbacks again.
        if (ReferenceEquals(page, Current)) return true;

        // The old page is deactivated and hidden before the new one is shown; NotifyShown runs
        // before OnActivated, so first-time setup precedes the activation callback.
        if (Current != null)
        {
            Current.OnDeactivated();
            Current.Visible = false;
        }
        Current = page;
        page.Visible = true;
        page.NotifyShown();
        page.OnActivated();
        Navigated?.Invoke(this, descriptor.Key);
        return true;
    }

    /// <summary>获取已创建的面板实例；未创建过则返回 null。</summary>
    public PageBase Peek(string key) => created.TryGetValue(key, out var page) ? page : null;

    /// <summary>按类型取面板（外壳需要拿到某个面板做联动时使用）。</summary>
    public T Get<T>(string key) where T : PageBase
    {
        var descriptor = ComponentRegistry.FindPage(key);
        // This can create a page without showing it; the page is added to the host hidden.
        return descriptor == null ? null : GetOrCreate(descriptor) as T;
    }

    /// <summary>
    /// 设置某面板在侧栏菜单中的可见性。
    /// 若被移除的是当前面板，切回第一个仍可见的面板。
    /// </summary>
    public void SetMenuVisible(string key, bool visible)
    {
        // HashSet Add and Remove report whether the set changed, so repeated requests for the same
        // state raise no event.
        var changed = visible ? visibleInMenu.Add(key) : visibleInMenu.Remove(key);
        if (!changed) return;

        MenuVisibilityChanged?.Invoke(key, visible);
        if (!visible && string.Equals(CurrentKey, key, StringComparison.OrdinalIgnoreCase))
        {
            // MenuPages follows registry order, so the fallback is the first visible page in that
            // order. If the menu is now empty, the current page stays on screen.
            var fallback = MenuPages.FirstOrDefault();
            if (fallback != null) Navigate(fallback.Key);
        }
    }

    private PageBase GetOrCreate(PageDescriptor descriptor)
    {
        if (created.TryGetValue(descriptor.Key, out var existing)) return existing;

        try
        {
            // ActivatorUtilities fills constructor parameters from the service provider, so a page
            // type does not need its own registration to be created.
            existing = (PageBase)ActivatorUtilities.CreateInstance(services, descriptor.Type);
        }
        catch (Exception e)
        {
            log.Error(e, "Create page {Key} failed", descriptor.Key);
            // A failed page is replaced by an error page that is cached under the same key, so
            // creation is not retried on later navigation.
            existing = new ErrorPage(descriptor.Key, e.GetBaseException().Message);
        }
        // Descriptor is set before ApplyAccess because the lock check reads Descriptor.Info.Free.
        // While Content was set in the constructor, Descriptor was still null and the page counted
        // as unlocked.
        existing.Descriptor = descriptor;
        existing.ApplyAccess();
        // Requests a page raises from its own constructor happen before these handlers are
        // attached and reach no one.
        existing.MenuVisibilityRequested += (_, visible) => SetMenuVisible(descriptor.Key, visible);
        existing.ActivationRequested += (_, _) =>
        {
            // The key is added to the menu first, so an activated page is also selectable
            // afterwards.
            SetMenuVisible(descriptor.Key, true);
            Navigate(descriptor.Key);
        };
        created[descriptor.Key] = existing;
        host.Add(existing);
        return existing;
    }

    /// <summary>创建失败的占位面板。</summary>
    private sealed class ErrorPage : PageBase
    {
        public ErrorPage(string key, string message)
        {
            var column = Layouts.Column(4f);
            column.Add(new SkAlert { Kind = Kind.Error, Title = UiText.Raw(key), Text = UiText.Raw(message) });
            Content = column;
        }
    }
}
