/*
 * Shows flight-log backup status and drives manual backup, restore, cloud delete and the
 * automatic-backup settings through the FlightLog cloud object. Build wires the controls and
 * starts a status refresh. Each async handler funnels through the shared busy flag, so only one
 * cloud call runs at a time. Show re-renders every label and button from the cached status and
 * from the freshly loaded options. Run handles backup, restore and delete the same way: call, show
 * a result dialog, then refresh.
 */
namespace quadaTro.Forms.Pages.Settings.Sections;

using System.Linq;
using Controls;
using Functions.History;

/// <summary>
/// 云备份设置：飞行记录的本机/云端计数、备份与恢复、手动删云端、自动备份间隔。
/// </summary>
[Section("history", "settings.cat.history", "TimeOutline", 11, SubscriptionLock = "settings.cloudBackupSubscribe")]
internal sealed class LogbookSection : SettingsSection
{
    private static readonly System.Globalization.CultureInfo Inv = System.Globalization.CultureInfo.InvariantCulture;

    // 自动备份可选间隔（小时）
    private static readonly int[] Hours = { 1, 3, 6, 12, 24 };

    /// <summary>
    /// Null when the flight log has no cloud; in that case Build adds no controls, so every other
    /// member that touches the controls depends on this being set.
    /// </summary>
    private HistoryCloud cloud;
    /// <summary>
    /// Starts as an empty status so Show can render before the first StatusAsync completes.
    /// </summary>
    private HistoryCloudStatus status = new();
    private SkStatistic localCount, cloudCount, pendingUpload, pendingDownload, cloudSize, lastUpload;
    private SkKey refresh, backup, restore, delete;
    private SkLabel cloudError, lastAuto;
    private FormRow interval;
    /// <summary>
    /// Set while a cloud call is running; it disables all four buttons and makes a second click
    /// return immediately.
    /// </summary>
    private bool busy;

    protected override void Build()
    {
        cloud = FlightLog?.Cloud;
        if (cloud == null)
        {
            // Without a cloud, the section stays empty and the control fields stay null.
            return;
        }

        // 六格统计：本机条数 / 云端条数 / 待上传 / 待下载 / 云端大小 / 最近备份
        var stats = Layouts.Columns("16.66% 16.66% 16.66% 16.66% 16.66% 16.7%", 78, 8);
        stats.Add(
            localCount = Ui.Statistic("history.backup.localCount", "--"),
            cloudCount = Ui.Statistic("history.backup.cloudCount", "--"),
            pendingUpload = Ui.Statistic("history.backup.pendingUpload", "--"),
            pendingDownload = Ui.Statistic("history.backup.pendingDownload", "--"),
            cloudSize = Ui.Statistic("history.backup.cloudSize", "--"),
            lastUpload = Ui.Statistic("history.backup.lastUpload", "--"));
        var cloudCard = AddCustomCard("history.backup.title", stats);
        refresh = Ui.IconButton("RefreshOutline", "history.backup.refresh", 26);
        refresh.Click += async (_, _) => await RefreshAsync();
        cloudCard.Extra.Add(refresh);

        // 操作
        var actions = AddCard("settings.backupActions");
        backup = Ui.Primary("history.backup.backupNow", "CloudUploadOutline");
        backup.Click += async (_, _) => await BackupAsync();
        restore = Ui.Button("history.backup.restore", "CloudDownloadOutline");
        restore.Click += async (_, _) => await RestoreAsync();
        delete = Ui.Danger("history.backup.deleteAll", "TrashOutline");
        delete.Click += async (_, _) => await DeleteAsync();
        actions.AddButtons(backup, restore, delete);
        // The value label is filled by Show with busy, OK or error text.
        actions.AddValue("history.backup.cloudState", UiText.Raw(""), out cloudError);

        // 自动备份
        var options = cloud.LoadOptions();
        var auto = AddCard("history.backup.autoBackup");
        auto.AddSwitch("history.backup.autoBackup", options.AutoBackupEnabled, value =>
        {
            // Toggling the switch also enables or disables the interval selector, so an interval
            // can be picked only while auto backup is on.
            interval.Enabled = value;
            cloud.SetOptions(enabled: value);
        });

        // Converts the stored minutes to whole hours and uses that choice only if it matches an
        // offered value, otherwise 3 hours; e.g. 360 min gives 6 and index 2, while 90 min rounds
        // to 2 (not offered) and falls back to index 1.
        var idx = System.Array.IndexOf(Hours, Hours.Contains((int)System.Math.Round(options.AutoBackupMinIntervalMinutes / 60.0)) ? (int)System.Math.Round(options.AutoBackupMinIntervalMinutes / 60.0) : 3);
        interval = auto.AddSelect(
            "history.backup.autoInterval",
            Hours.Select(h => UiText.Format("history.backup.autoIntervalHours", ("value", h))).ToList(),
            System.Math.Max(0, idx),
            i =>
            {
                // Guards against an out-of-range index before indexing Hours.
                if (i >= 0 && i < Hours.Length)
                {
                    cloud.SetOptions(intervalMinutes: Hours[i] * 60);
                }
            });
        interval.Enabled = options.AutoBackupEnabled;
        auto.AddValue("history.backup.lastAuto", UiText.Raw(""), out lastAuto);

        Show();
        // Started without awaiting, so the section appears at once with placeholders and fills in
        // when the status arrives.
        _ = RefreshAsync();
    }

    // 语言切换时重出文本
    protected override void ApplyTexts()
    {
        // Skips the refresh when Build returned early, because the labels were never created.
        if (cloud != null)
        {
            Show();
        }
    }

    private void Show()
    {
        var s = status;
        localCount.Value = UiText.Raw(s.LocalCount.ToString(Inv));
        // When the cloud reports a record limit, the count is shown as used over limit, e.g. "12 /
        // 100"; a limit of 0 shows only "12".
        cloudCount.Value = UiText.Raw(s.CloudOk ? (s.CloudCount.ToString(Inv) + (s.CloudMaxRecords > 0 ? " / " + s.CloudMaxRecords.ToString(Inv) : "")) : "--");
        pendingUpload.Value = UiText.Raw(s.CloudOk ? s.PendingUpload.ToString(Inv) : "--");
        pendingDownload.Value = UiText.Raw(s.CloudOk ? s.PendingDownload.ToString(Inv) : "--");
        cloudSize.Value = UiText.Raw(s.CloudOk ? Size(s.CloudTotalBytes) : "--");
        lastUpload.Value = UiText.Raw(s.CloudLastUploadUnixMs > 0 ? Time(s.CloudLastUploadUnixMs) : Core.I18n.Tr.T("history.backup.never"));
        // The busy text takes precedence; otherwise an OK text, a translated error, or "--" when
        // there is no error code.
        cloudError.Text = UiText.Raw(busy
            ? Core.I18n.Tr.T("history.backup.working")
            : s.CloudOk ? Core.I18n.Tr.T("history.backup.cloudOk")
            : (s.CloudCode.Length > 0 ? Describe(s.CloudCode, s.CloudMessage) : "--"));

        var options = cloud.LoadOptions();
        // Shows the later of the last successful and the last attempted auto backup, and adds the
        // reason when the last status was "failed".
        lastAuto.Text = UiText.Raw(options.LastAutoBackupUnixMs <= 0 && options.LastAutoAttemptUnixMs <= 0
            ? Core.I18n.Tr.T("history.backup.never")
            : Time(System.Math.Max(options.LastAutoBackupUnixMs, options.LastAutoAttemptUnixMs))
              + (options.LastAutoBackupStatus == "failed" ? " (" + Describe(options.LastAutoBackupCode, options.LastAutoBackupMessage) + ")" : ""));

        // Backup needs local records, restore needs something pending download, and delete needs
        // records in the cloud.
        refresh.Enabled = !busy;
        backup.Enabled = !busy && s.LocalCount > 0;
        restore.Enabled = !busy && s.CloudOk && s.PendingDownload > 0;
        delete.Enabled = !busy && s.CloudOk && s.CloudCount > 0;
    }

    private static string Describe(string code, string fallback)
    {
        var key = "history.backup.error." + code;
        var text = Core.I18n.Tr.T(key);
        // A missing translation comes back as the key itself; in that case the server message is
        // used, or the raw code if that message is empty. E.g. code "quota" with no entry and
        // message "Full" yields "Full".
        return text == key || text.Length == 0 ? (string.IsNullOrEmpty(fallback) ? code : fallback) : text;
    }

    private static string Time(long unixMs)
        => System.DateTimeOffset.FromUnixTimeMilliseconds(unixMs).LocalDateTime.ToString("yyyy-MM-dd HH:mm", Inv);

    private static string Size(long bytes)
    {
        if (bytes <= 0)
        {
            // An empty or negative size is shown as "0 KB".
            return "0 KB";
        }

        // Below 1 MiB the size is rounded to whole KB, with at least 1: 300 bytes gives "1 KB" and
        // 1536 gives "2 KB". From 1 MiB up it is shown with one decimal, e.g. 2621440 gives "2.5
        // MB".
        return bytes < 1048576
            ? System.Math.Max(1, (int)System.Math.Round(bytes / 1024.0)).ToString(Inv) + " KB"
            : (bytes / 1048576.0).ToString("0.0", Inv) + " MB";
    }

    private async System.Threading.Tasks.Task RefreshAsync()
    {
        if (busy)
        {
            return;
        }

        busy = true;
        // Shows the busy state before the await, and the finally block shows the result even if
        // StatusAsync throws.
        Show();
        try
        {
            status = await cloud.StatusAsync();
        }
        finally
        {
            busy = false;
            Show();
        }
    }

    private async System.Threading.Tasks.Task Run(System.Func<System.Threading.Tasks.Task<HistoryCloudResult>> action, System.Func<HistoryCloudResult, string> success)
    {
        if (busy)
        {
            return;
        }

        busy = true;
        Show();
        HistoryCloudResult result;
        try
        {
            result = await action();
        }
        finally
        {
            // Cleared before the dialog and the refresh so RefreshAsync is not blocked by its own
            // busy check; an exception from the action still clears it and propagates.
            busy = false;
        }

        if (result.Ok)
        {
            Dialogs.Success(Core.I18n.Tr.T("history.backup.title"), success(result), FindForm());
        }
        else
        {
            Dialogs.Warn(Core.I18n.Tr.T("history.backup.title"), Describe(result.Code, result.Message), FindForm());
        }

        // Reloads counts after every outcome so the pending and cloud numbers match what the call
        // changed.
        await RefreshAsync();
    }

    private System.Threading.Tasks.Task BackupAsync()
        => Run(() => cloud.BackupAsync("manual"), r => r.Uploaded > 0
            ? Core.I18n.Tr.F("history.backup.backupDone", ("value", r.Uploaded))
            : Core.I18n.Tr.T("history.backup.upToDate"));

    private async System.Threading.Tasks.Task RestoreAsync()
    {
        if (!Dialogs.Confirm(
            Core.I18n.Tr.T("history.backup.restore"),
            Core.I18n.Tr.T("history.backup.restoreConfirm"),
            null,
            null,
            false,
            FindForm()))
        {
            return;
        }

        // A notice about corrupted records is appended to either message whenever some were found.
        await Run(() => cloud.RestoreAsync(), r => (r.Restored > 0
            ? Core.I18n.Tr.F("history.backup.restoreDone", ("value", r.Restored))
            : Core.I18n.Tr.T("history.backup.restoreNothing"))
            + (r.Corrupted > 0 ? " " + Core.I18n.Tr.F("history.backup.corruptedHint", ("value", r.Corrupted)) : ""));
    }

    private async System.Threading.Tasks.Task DeleteAsync()
    {
        if (!Dialogs.Confirm(
            Core.I18n.Tr.T("history.backup.deleteAll"),
            Core.I18n.Tr.T("history.backup.deleteConfirm"),
            null,
            null,
            true,
            FindForm()))
        {
            return;
        }

        await Run(() => cloud.DeleteAllAsync(), _ => Core.I18n.Tr.T("history.backup.deleteDone"));
    }
}
