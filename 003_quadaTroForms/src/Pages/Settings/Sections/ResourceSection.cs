/*
 * Builds the resource card: buttons to refresh the list, download everything or open the data
 * folder, a status label, and a four-column table with one row per Resources item plus a last
 * combined row for the two apron content packs. Fill rebuilds the rows together with the parallel
 * ids list that maps a clicked row back to its resource. Fill runs on build and on text changes,
 * and is posted through UiThread whenever Resources, the content-pack service or the license raise
 * Changed. Background tasks continue on the default scheduler and post back before touching
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using quadaTro.Core.Data;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Core.Threading;
using quadaTro.Functions.Apron.Packs;
using quadaTro.Core.Apron;

namespace quadaTro.Forms.Pages.Settings.Sections;

/// <summary>资源分区：按条目给出大小、状态与下载操作。</summary>
[Section("resource", "settings.cat.resource", "CloudDownloadOutline", 12)]
internal sealed class ResourceSection : SettingsSection
{
    private SkTable table = null!;
    private SkLabel status = null!;
    /// <summary>
    /// Row index to resource id, in the same order as the table rows; cleared and refilled by each
    /// Fill.
    /// </summary>
    private readonly List<string> ids = [];
    /// <summary>
    /// Both packs are shown and handled together as one table row.
    /// </summary>
    private static readonly string[] ApronPacks = ["quadatro-jetways", "quadatro-people"];
    /// <summary>
    /// Marks the extra pack row in ids so the click handler can tell it apart from resource items.
    /// </summary>
    private const string ApronPacksId = "\u0001apron-packs";
    /// <summary>
    /// Set while a Fill for pack changes is already posted, so a burst of pack events leads to one
    /// refill.
    /// </summary>
    private bool packsPending;
    /// <summary>
    /// Blocks a second Refresh while one is still running.
    /// </summary>
    private bool refreshing;

    protected override void Build()
    {
        var card = AddCard("settings.cat.resource");
        var refresh = Ui.Button("settings.refresh", "RefreshOutline");
        refresh.Click += (_, _) => Refresh();
        var all = Ui.Primary("settings.downloadAll", "CloudDownloadOutline");
        all.Click += (_, _) => Run(Resources.DownloadAllAsync());
        var folder = Ui.Button("settings.resourceOpenFolder", "FolderOpenOutline");
        folder.Click += (_, _) =>
        {
            // The directory is created first so Explorer has a folder to open; any failure here is
            // ignored without a message.
            try
            {
                System.IO.Directory.CreateDirectory(Resources.DataDirectory);
                System.Diagnostics.Process.Start("explorer.exe", "\"" + Resources.DataDirectory + "\"");
            }
            catch (Exception) { }
        };
        card.AddButtons(refresh, all, folder);
        status = Ui.Muted(UiText.Raw(""));
        card.AddFull(status);
        table = Ui.Table(
            Ui.Column("settings.resourceFile"),
            Ui.Column("settings.resourceSize", 90f, ColumnAlign.Right),
            Ui.Column("status", 120f, ColumnAlign.Center),
            Ui.Column("settings.resourceAction", 100f, ColumnAlign.Center));
        // The column argument is not used; the row is checked against ids because the rows may
        // have changed since they were drawn.
        table.CellButtonClick += (row, col) =>
        {
            if (row < 0 || row >= ids.Count) return;
            if (ids[row] == ApronPacksId)
            {
                // The pack row requests every pack, whatever its button label says; with no
                // service nothing happens.
                foreach (var p in ApronPacks) ContentPacksService.Current?.Request(p);
                return;
            }
            var item = Resources.Items.FirstOrDefault(i => i.Id == ids[row]);
            // Downloaded items need confirmation before a redownload; every other state goes
            // straight to DownloadAsync.
            if (item != null && item.State == ResourceState.Downloaded)
            {
                var title = Tr.T("settings.resourceRedownload");
                if (Dialogs.Confirm(title, Tr.T("settings.resourceRedownloadConfirm"), null, null, false, FindForm()))
                    Run(Resources.RedownloadAsync(ids[row]));
                return;
            }
            Run(Resources.DownloadAsync(ids[row]));
        };
        card.AddFull(table);
        Resources.Changed += () => UiThread.Post(Fill);
        var packs = ContentPacksService.Current;
        // The pack handler is only attached if the service exists when the section is built.
        if (packs != null) packs.Changed += (_, _) =>
        {
            if (packsPending) return;
            packsPending = true;
            // The flag is cleared inside the posted action, so events that arrive before it runs
            // add no more posts.
            UiThread.Post(() => { packsPending = false; Fill(); });
        };
        // 授权一变行尾那个动作就跟着变：没订阅是锁、订阅了才是重拉
        License.Changed += _ => UiThread.Post(Fill);
        // Fill shows the items already known at once, then Refresh fetches the list again.
        Fill();
        Refresh();
    }

    protected override void ApplyTexts() => Fill();

    private void Refresh()
    {
        if (refreshing) return;
        refreshing = true;
        status.Text = "settings.resourceLoading";
        // On both success and failure the flag is cleared and the table refilled; the label shows
        // the failure text only when the task faulted.
        Resources.RefreshAsync().ContinueWith(t =>
            UiThread.Post(() =>
            {
                refreshing = false;
                status.Text = t.IsFaulted ? (UiText)"settings.resourceLoadFailed" : UiText.Raw("");
                Fill();
            }), TaskScheduler.Default);
    }

    /// <summary>
    /// Only reports errors: GetBaseException unwraps the AggregateException, and its message is
    /// shown in an error dialog on the UI thread.
    /// </summary>
    private void Run(System.Threading.Tasks.Task task) => task.ContinueWith(t =>
    {
        var ex = t.Exception?.GetBaseException();
        if (ex != null) UiThread.Post(() => Dialogs.Error(Tr.T("settings.cat.resource"), ex.Message, FindForm()));
    }, TaskScheduler.Default);

    private void Fill()
    {
        // Returns when called before Build has created the table.
        if (table == null) return;
        var rows = new List<SkCell[]>();
        ids.Clear();
        foreach (var item in Resources.Items)
        {
            ids.Add(item.Id);
            var name = Tr.T(item.TitleKey) + (item.Optional ? " · " + Tr.T("settings.resourceOptional") : "");
            rows.Add(new[]
            {
                SkCell.Of(name),
                SkCell.Of(item.State == ResourceState.Unavailable ? "—" : FormatSize(item.Size)),
                StatusCell(item),
                ActionCell(item)
            });
        }
        // The pack row is always added last, so ids and rows keep the same indexes.
        ids.Add(ApronPacksId);
        rows.Add(ApronPacksRow());
        table.SetRows(rows);
    }

    private static SkCell[] ApronPacksRow()
    {
        var packs = ContentPacksService.Current;
        // A missing service or a null status counts as NeverDownloaded, so the row still renders.
        var all = ApronPacks.Select(p => packs?.Status(p) ?? new ContentPackStatus { Pack = p, State = ContentPackState.NeverDownloaded }).ToList();
        var totalBytes = all.Sum(s => s.TotalBytes);
        var name = Tr.T("settings.resourceApronPacks") + " · " + Tr.T("settings.resourceOptional");
        return
        [
            SkCell.Of(name),
            SkCell.Of(totalBytes > 0 ? FormatSize(totalBytes) : "—"),
            ApronPacksStatus(all),
            ApronPacksAction(all),
        ];
    }

    private static SkCell ApronPacksStatus(List<ContentPackStatus> all)
    {
        // Precedence: downloading, failed, needs subscription, update, anything not ready, restart
        // needed, and only then downloaded.
        if (all.Any(s => s.State == ContentPackState.Downloading))
        {
            var total = all.Sum(s => s.DownloadBytes);
            var done = all.Sum(s => s.DownloadedBytes);
            // Progress is summed over both packs, e.g. 30 MB done of 120 MB gives 0.25 and "25%";
            // Floor shows 99.6% as 99, Min caps it at 1, and a total of 0 gives 0%.
            var p = total > 0 ? Math.Min(1.0, done / (double)total) : 0.0;
            return SkCell.ProgressOf((float)p, Tr.T("settings.resourceDownloading") + " " + ((int)Math.Floor(p * 100)).ToString(System.Globalization.CultureInfo.InvariantCulture) + "%");
        }
        if (all.Any(s => s.State == ContentPackState.Failed)) return SkCell.TagOf(Tr.T("settings.statusFailed"), Kind.Danger);
        if (all.Any(s => s.State == ContentPackState.NeedsSubscription)) return SkCell.TagOf(Tr.T("apron.packs.stNeedsSub"), Kind.Warning);
        if (all.Any(s => s.State == ContentPackState.UpdateAvailable)) return SkCell.TagOf(Tr.T("settings.statusUpdate"), Kind.Warning);
        if (all.Any(s => s.State != ContentPackState.Ready)) return SkCell.TagOf(Tr.T("settings.statusMissing"), Kind.Warning);
        if (all.Any(s => s.RestartNeeded)) return SkCell.TagOf(Tr.T("apron.packs.stRestart"), Kind.Pending);
        return SkCell.TagOf(Tr.T("settings.statusDownloaded"), Kind.Success);
    }

    private static SkCell ApronPacksAction(List<ContentPackStatus> all)
    {
        // Without an active subscription the row shows the subscriber-only tag, whatever the pack
        // states are.
        if (!SubscriptionStatus.IsActive()) return SkCell.TagOf(Tr.T("settings.resourceSubscriberOnly"));
        if (all.Any(s => s.State == ContentPackState.Downloading)) return SkCell.Of("—");
        if (all.Any(s => s.State == ContentPackState.Failed)) return SkCell.ButtonOf(Tr.T("settings.resourceRetry"), Kind.Primary, "retry");
        if (all.Any(s => s.State == ContentPackState.UpdateAvailable)) return SkCell.ButtonOf(Tr.T("settings.resourceUpdate"), Kind.Primary, "update");
        // This also covers NeedsSubscription once a subscription is active, which then offers a
        // download.
        if (all.Any(s => s.State != ContentPackState.Ready)) return SkCell.ButtonOf(Tr.T("settings.download"), Kind.Primary, "download");
        return SkCell.ButtonOf(Tr.T("apron.packs.check"), Kind.Default, "check");
    }

    private static SkCell StatusCell(ResourceItem item)
    {
        switch (item.State)
        {
            case ResourceState.Downloaded: return SkCell.TagOf(Tr.T("settings.statusDownloaded"), Kind.Success);
            case ResourceState.UpdateAvailable: return SkCell.TagOf(Tr.T("settings.statusUpdate"), Kind.Warning);
            // Percent is taken as 0–100 and divided by 100 for the progress fraction.
            case ResourceState.Downloading: return SkCell.ProgressOf(item.Percent / 100f, StageText(item.Stage) + " " + item.Percent.ToString(System.Globalization.CultureInfo.InvariantCulture) + "%");
            case ResourceState.PendingRestart: return SkCell.TagOf(Tr.T("settings.statusPendingRestart"), Kind.Pending);
            case ResourceState.Failed: return SkCell.TagOf(Tr.T("settings.statusFailed"), Kind.Danger);
            case ResourceState.Unavailable: return SkCell.TagOf(Tr.T("settings.statusUnavailable"));
            // Missing, and any state not listed above, shows as missing.
            default: return SkCell.TagOf(Tr.T("settings.statusMissing"), Kind.Warning);
        }
    }

    private static SkCell ActionCell(ResourceItem item)
    {
        // Subscriber-only items show a tag instead of a button while no subscription is active.
        if (item.SubscriptionOnly && !SubscriptionStatus.IsActive()) return SkCell.TagOf(Tr.T("settings.resourceSubscriberOnly"));
        switch (item.State)
        {
            case ResourceState.Missing:
            case ResourceState.UpdateAvailable:
            case ResourceState.Failed:
                var text = Tr.T(item.State == ResourceState.Missing ? "settings.download"
                    : item.State == ResourceState.UpdateAvailable ? "settings.resourceUpdate"
                    : "settings.resourceRetry");
                // All three states share the "download" action id; only the label differs.
                return SkCell.ButtonOf(text, Kind.Primary, "download");
            case ResourceState.Downloaded:
                return SkCell.ButtonOf(Tr.T("settings.resourceRedownload"), Kind.Default, "redownload");
            // Downloading, pending-restart and unavailable items get no button.
            default: return SkCell.Of("—");
        }
    }

    /// <summary>按量级把字节数格式化成 GB / MB / KB 文本，KB 至少显示 1。</summary>
    private static string FormatSize(long bytes)
    {
        // E.g. 1,610,612,736 bytes gives "1.50 GB" and 5,242,880 gives "5.0 MB".
        if (bytes >= (1L << 30)) return (bytes / 1024d / 1024 / 1024).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " GB";
        if (bytes >= 1L << 20) return (bytes / 1024d / 1024).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " MB";
        // Below 1 MB the bytes are shifted down to whole KB, so 500 bytes gives 0, which is raised
        // to "1 KB".
        return Math.Max(1L, bytes >> 10).ToString(System.Globalization.CultureInfo.InvariantCulture) + " KB";
    }

    private static string StageText(string? stage) => stage switch
    {
        "Verifying" => Tr.T("settings.resourceVerifying"),
        "Extracting" => Tr.T("settings.resourceExtracting"),
        _ => Tr.T("settings.resourceDownloading")
    };
}
