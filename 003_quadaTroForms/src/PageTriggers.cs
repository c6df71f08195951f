/*
 * Binds store property changes to navigator actions. A landing analysis toggles the landing menu
 * entry, a non-inline current video shows and opens the player (otherwise it leaves and hides it),
 * and a settlement navigates to the career page. Attach also syncs the menu from the current store
 * state, because the handlers only react to later changes.
 */
using System;
using quadaTro.Core;
using quadaTro.Core.State;
using Microsoft.Extensions.DependencyInjection;

namespace quadaTro.Forms;

/// <summary>
/// 事件类面板的显示条件绑定在对应的 Store 上。
///
/// 分析与播放事件由它们自己的 Store 广播，
/// 这一处只是声明"结果出现 → 菜单出现"的因果，不知道谁是发布者。
/// 新增一个出现时机不同的事件面板时在此追加一行即可。
/// </summary>
public static class PageTriggers
{
    /// <summary>
    /// Page keys; the navigator compares them case-insensitively.
    /// </summary>
    private const string Landing = "landing";
    private const string Video = "video";
    private const string Home = "home";
    private const string Career = "career";

    /// <summary>
    /// 把各 Store 的属性变化挂到导航器上，并按当前状态初始化菜单。
    /// </summary>
    public static void Attach(Navigator navigator, IServiceProvider services)
    {
        // GetRequiredService throws if any of these stores is not registered, so Attach fails
        // before subscribing anything.
        var landing = services.GetRequiredService<LandingStore>();
        var video = services.GetRequiredService<VideoStore>();
        var career = services.GetRequiredService<CareerStore>();

        landing.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(LandingStore.Analysis))
                navigator.SetMenuVisible(Landing, landing.Analysis != null);
        };
        video.PropertyChanged += (_, e) =>
        {
            // 内嵌播放不跳转也不入菜单；否则切到播放器。
            if (e.PropertyName == nameof(VideoStore.Current))
                ShowVideo(navigator, video.Current is { Inline: false });
        };
        // 结算结果出现时直接导航到对应面板。
        career.PropertyChanged += (_, e) =>
        {
            // Navigate works whether or not the key is in the menu, so the career page is not
            // added to the menu here.
            if (e.PropertyName == nameof(CareerStore.Settlement) && career.Settlement != null)
                navigator.Navigate(Career);
        };

        navigator.SetMenuVisible(Landing, landing.Analysis != null);
        // 启动时已有非内嵌视频则直接显示播放器。
        if (video.Current is { Inline: false }) ShowVideo(navigator, true);
    }

    private static void ShowVideo(Navigator navigator, bool playing)
    {
        if (playing)
        {
            // The player is added to the menu before navigating, so it is selectable once shown.
            navigator.SetMenuVisible(Video, true);
            navigator.Navigate(Video);
        }
        else
        {
            // 播放器正被看着时才离开它；否则停在用户当前的面板。
            if (string.Equals(navigator.CurrentKey, Video, StringComparison.OrdinalIgnoreCase))
                navigator.Navigate(Home);
            // The menu entry is removed after moving to Home. Hiding it first would trigger the
            // navigator's fallback to the first menu page instead of Home.
            navigator.SetMenuVisible(Video, false);
        }
    }
}
