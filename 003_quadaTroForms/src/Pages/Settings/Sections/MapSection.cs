/*
 * Builds the navigation settings page: map display checkboxes and a nickname field write straight
 * into Settings, a second checkbox row is marked subscription-only, and a chart-source segment and
 * folder pick are added. The ChartFox segment is enabled only while the license reports MyBrief as
 * active. A license-change handler re-applies that lock on the UI thread.
 */
namespace quadaTro.Forms.Pages.Settings.Sections;

using quadaTro.Controls;

/// <summary>
/// 导航设置页：地图默认显示/昵称/海图源。
/// </summary>
[Section("navigation", "settings.cat.navigation", "MapOutline", 7)]
internal sealed class MapSection : SettingsSection
{
    private SkTabStrip sourceStrip;

    /// <summary>地图类设置页"恢复默认"作用范围：导航设置页上的所有入口（海图源、地图默认显示项）。</summary>
    protected override string[] ResetKeys => new[]
    {
        nameof(Settings.ChartSource),
        nameof(Settings.FollowAircraft),
        nameof(Settings.ShowAircraftTrack),
        nameof(Settings.ShowCloudCover),
        nameof(Settings.ShowOtherAircraft),
        nameof(Settings.ShowOtherPlayers),
        nameof(Settings.ShowRoute),
        nameof(Settings.ShowWeatherRadar),
    };

    protected override void Build()
    {
        var display = AddCard("mapSettings");
        display.AddSection("mapDefaultDisplay");
        display.AddChecks(
            3,
            ("mapShowRoute", Settings.ShowRoute, v => Settings.ShowRoute = v),
            ("mapFollowAircraft", Settings.FollowAircraft, v => Settings.FollowAircraft = v),
            ("mapShowAircraftTrack", Settings.ShowAircraftTrack, v => Settings.ShowAircraftTrack = v),
            ("mapShowOtherAircraft", Settings.ShowOtherAircraft, v => Settings.ShowOtherAircraft = v),
            ("mapShowOtherPlayers", Settings.ShowOtherPlayers, v => Settings.ShowOtherPlayers = v));

        // 第二行只放订阅权限项（天气雷达/云层覆盖）。
        var subRow = display.AddChecks(
            3,
            ("mapShowWeatherRadar", Settings.ShowWeatherRadar, v => Settings.ShowWeatherRadar = v),
            ("mapShowCloud", Settings.ShowCloudCover, v => Settings.ShowCloudCover = v));

        SubscriptionOnly(subRow.Root);

        display.AddSection("mapShowOtherPlayers");
        display.AddInput("nickname", Settings.Nickname, v => Settings.Nickname = v, out var nickname, "nicknamePlaceholder");
        // Limits nickname input to 24 characters.
        nickname.MaxLength = 24;

        var map = AddCard("chartSettings");
        map.AddSegmented(
            "chartSource",
            ["chartSource.offline", "chartSource.chartFox"],
            EffectiveChartSource(),
            i => Settings.ChartSource = (Core.Settings.ChartSource)i,
            out sourceStrip).Root.ToolTip = "chartSource.hint";
        // Must run after AddSegmented, which assigns sourceStrip through its out parameter.
        ApplyChartSourceLock();
        Core.Auth.License.Changed += OnLicenseChanged;
        map.AddFolder("offlineChartDirectory", Settings.OfflineChartDirectory, v => Settings.OfflineChartDirectory = v);
    }

    // 未登录 MyBrief 时存储值仍可为 ChartFox，但界面上视作"离线海图"，避免
    // 用户误以为自己选了在线海图；登录后恢复原本存储的选择。
    private static int EffectiveChartSource() =>
        Settings.ChartSource == Core.Settings.ChartSource.ChartFox
        && Core.Auth.License.Current.MyBriefActive
            ? 1 : 0;

    private void ApplyChartSourceLock()
    {
        var unlocked = Core.Auth.License.Current.MyBriefActive;
        sourceStrip.SetItemEnabled(1, unlocked);
        // Passing default clears the tooltip once unlocked; when locked, the tooltip explains the
        // lock.
        sourceStrip.SetItemToolTip(1, unlocked ? default : (Controls.UiText)"chartSource.chartFoxLocked");
        // Re-selects so a stored ChartFox choice is shown as offline while locked, and is shown
        // again once unlocked.
        sourceStrip.SelectedIndex = EffectiveChartSource();
    }

    /// <summary>
    /// Marshals to the UI thread with Post before touching the strip.
    /// </summary>
    private void OnLicenseChanged(Core.Auth.LicenseInfo info) =>
        Core.Threading.UiThread.Post(ApplyChartSourceLock);
}
