/*
 * Builds the career settings page as three stacked panels: the local save (path, validation
 * result, reset and delete-everywhere actions), the cloud backup list, and the automatic backup
 * options. Show redraws everything from the functions object and hides the cloud and auto panels
 * unless the user is both subscribed and signed in. Each cloud action awaits the functions object,
 * reports through dialogs and usually ends in RefreshList, which redraws the list and auto panel.
 * The cached entries list feeds both the table rows and the cell button handler. The syncing flag
 * stops ShowAuto's control updates from being written back by SaveAuto.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Functions.Career;

namespace quadaTro.Forms.Pages.Career
{
    /// <summary>
    /// Career settings: the local save location, the danger zone (reset and
    /// delete everywhere), and on their own panels below the cloud backup list
    /// and the automatic backup options.
    /// </summary>
    public sealed class SettingsView : CareerView
    {
        /// <summary>
        /// Interval choices in hours, in the order shown by the select, so a select index is an
        /// index into this array. Index 1 (3 hours) is the default in the constructor and the
        /// fallback in ShowAuto and SaveAuto.
        /// </summary>
        private static readonly int[] IntervalHours = { 1, 3, 6, 12, 24 };

        private readonly SkLabel path;
        private readonly SkLabel quota;
        private readonly SkLabel cloudStatus;
        private readonly SkLabel cloudEmpty;
        private readonly SkAlert check;
        private readonly SkAlert cloudLocked;
        private readonly Flex cloudBody;
        private readonly SkTable list;
        private readonly SkKey backup;
        private readonly SkKey refresh;
        private readonly SkToggle auto;
        private readonly SkSelect interval;
        private readonly SkLabel lastAuto;
        private readonly SkPanel autoPanel;

        /// <summary>
        /// Backups from the last successful list call, starting empty and emptied again by
        /// DeleteEverywhere. Table row i is built from entries[i], so the cell button handler
        /// resolves a clicked row through this field.
        /// </summary>
        private IReadOnlyList<CareerCloudEntry> entries = Array.Empty<CareerCloudEntry>();
        /// <summary>
        /// True only while ShowAuto writes the switch and select, so their change callbacks do not
        /// save options back.
        /// </summary>
        private bool syncing;
        /// <summary>
        /// Set while RefreshList runs so overlapping refreshes (button, activation, after an
        /// action) return at once instead of racing on entries.
        /// </summary>
        private bool busy;

        public SettingsView(CareerFunctions functions, CareerStore store) : base(functions, store)
        {
            path = new SkLabel
            {
                FontPx = 10.0f,
                Dim = false,
                Bold = false,
                Wrap = true
            };
            check = new SkAlert { Kind = Kind.Success };
            SkKey reset = Ui.Button("career.resetLocalSave", "RefreshOutline", Kind.Neutral, 96.0f);
            // The confirm call here passes true as its fifth argument, as DeleteOne and
            // DeleteEverywhere do; Backup and Restore pass false.
            reset.Click += async (s, e) => {
                if (
                    !Dialogs.Confirm(
                        Tr.T("career.resetLocalSaveTitle"),
                        Tr.T("career.resetLocalSaveConfirm"),
                        Tr.T("career.resetLocalSave"), null, true, FindForm()))
                {
                    return;
                }

                CareerResult done = await Run(reset, Functions.DeleteSaveAsync);
                // This handler shows a dialog only on success; it shows nothing itself when the
                // result fails.
                if (done.Success)
                {
                    Dialogs.Success(
                        Tr.T("career.resetLocalSaveTitle"), Tr.T("career.resetLocalSaveDone"), FindForm());
                }
            };
            SkKey delete = Ui.Danger("career.deleteSave", "TrashOutline", 96.0f);
            delete.Click += async (s, e) => await DeleteEverywhere(delete);
            Flex panelBody = new Flex { Gap = 4.0f };
            Flex left = panelBody.Add(
                new SkLabel { Text = "career.settings.savePath", FontPx = 10.0f }, FlexSize.Content);
            left.Add(
                    new SkScreen { Content = path }, FlexSize.Content)
                .Add(check, FlexSize.Content)
                .Add(ActionRow("career.resetLocalSaveDescription", reset), FlexSize.Content)
                .Add(ActionRow("career.deleteSaveDescription", delete), FlexSize.Content);
            SkPanel panel = new SkPanel
            {
                Title = "career.settings",
                TitleRight = "career.settingsSubtitle",
                Content = panelBody
            };

            cloudLocked = new SkAlert { Kind = Kind.Warning };
            backup = Ui.Primary("career.cloudBackupNow", "CloudUploadOutline", 0.0f);
            // Starts a normal backup; a forced run happens only from Backup itself after a
            // regression is confirmed.
            backup.Click += async (s, e) => await Backup(false);
            refresh = Ui.Button("career.cloudRefresh", "RefreshOutline", Kind.Neutral);
            // Passes true so a failed refresh also raises an error dialog, while refreshes
            // triggered elsewhere only set the status text.
            refresh.Click += async (s, e) => await RefreshList(true);
            WrapPanel actions = new WrapPanel { Uniform = true, Stretch = false, Gap = 8.0f, LineGap = 6.0f };
            actions.Add(backup, refresh);
            cloudStatus = Ui.Muted(UiText.Raw(""), 10.0f);
            Flex bar = new Flex { Horizontal = true, Gap = 8.0f };
            bar.Add(actions, FlexSize.Content).Add(cloudStatus, FlexSize.Fill(1.0f));

            list = new SkTable();
            // Six columns matching the six cells built in ShowList; the last two hold the Restore
            // and Delete buttons.
            list.SetColumns(
                new SkColumn("career.cloudBackupTitle", -1.0f, ContentAlignment.MiddleLeft),
                new SkColumn(UiText.Raw(""), -1.0f, ContentAlignment.MiddleCenter),
                new SkColumn("career.captainInfo", 0.0f, ContentAlignment.MiddleLeft),
                new SkColumn(UiText.Raw(""), -1.0f, ContentAlignment.MiddleRight),
                new SkColumn(UiText.Raw("")),
                new SkColumn(UiText.Raw("")));
            list.CellButtonClick += async (row, col) =>
            {
                // Ignores clicks whose row has no matching entry in the current list.
                if (row < 0 || row >= entries.Count)
                {
                    return;
                }

                // Column 4 is the Restore button and column 5 the Delete button; clicks in any
                // other column do nothing.
                if (col == 4)
                {
                    await Restore(entries[row]);
                }
                else if (col == 5)
                {
                    await DeleteOne(entries[row]);
                }
            };
            cloudEmpty = Ui.Muted("career.cloudNoBackups", 10.0f, false);
            quota = Ui.Muted(UiText.Raw(""), 10.0f);
            cloudBody = new Flex { Gap = 4.0f };
            cloudBody.Add(Ui.Muted("career.cloudBackupDescription"), FlexSize.Content)
                .Add(bar, FlexSize.Content)
                .Add(list, FlexSize.Content)
                .Add(cloudEmpty, FlexSize.Content)
                .Add(quota, FlexSize.Content);
            Flex cloudSection = new Flex { Gap = 4.0f };
            cloudSection.Add(cloudLocked, FlexSize.Content).Add(cloudBody, FlexSize.Content);
            SkPanel cloud = new SkPanel { Title = "career.cloudBackupTitle", Content = cloudSection };

            FormPanel grid = new FormPanel(190.0f);
            // Changing the switch or the interval saves both values at once through SaveAuto.
            grid.AddSwitch("career.cloudAutoBackup", false, _ => SaveAuto(), out auto);
            grid.AddSelect(
                "career.cloudAutoInterval",
                IntervalHours.Select(h => UiText.Format("career.cloudAutoIntervalHours", ("value", h)))
                    .ToList(),
                1,
                _ => SaveAuto(),
                out interval);
            // Filled in by ShowAuto with the time and outcome of the latest auto backup attempt.
            grid.AddValue("career.cloudLastAutoBackup", UiText.Raw(""), out lastAuto);
            Flex autoBody = new Flex { Gap = 4.0f };
            autoBody.Add(grid, FlexSize.Content).Add(
                Ui.Muted("career.cloudAutoBackupHint"), FlexSize.Content);
            autoPanel = new SkPanel { Title = "career.cloudAutoBackup", Content = autoBody };

            ScrollStack stack = new ScrollStack();
            stack.Add(panel, FlexSize.Content).Add(cloud, FlexSize.Content).Add(autoPanel, FlexSize.Content);
            Add(stack, FlexSize.Fill(1.0f));
        }

        private static Flex ActionRow(UiText description, SkKey key)
        {
            Flex row = new Flex { Horizontal = true, Gap = 8.0f };
            row.Add(Ui.Muted(description, 10.0f), FlexSize.Fill(1.0f))
                .Add(key, FlexSize.Content, 27.0f);
            return row;
        }

        public override void Show(quadaTro.Core.Career.CareerState s)
        {
            // Path, validation and cloud gating are read fresh on every Show, while the backup
            // list is redrawn from the cached entries without a network call.
            path.Text = UiText.Raw(Functions.SavePath);
            CareerSaveValidation v = Functions.CheckLocalSave();
            // CheckLocalSave may return null, and then the alert is hidden rather than shown as
            // valid or invalid.
            check.Visible = v != null;
            if (v != null)
            {
                check.Kind = v.Valid ? Kind.Success : Kind.Error;
                check.Title = v.Valid ? "career.cloudLocalSaveOk" : "career.cloudLocalSaveBad";
                // A valid save shows only the title; an invalid one shows its reason key as the
                // body.
                check.Text = v.Valid ? UiText.Raw("") : v.ReasonKey;
            }

            CareerCloud c = Functions.Cloud;
            bool subscribed = SubscriptionStatus.IsActive();
            // Cloud features need both an active subscription and a signed-in account. When
            // subscribed but signed out the warning names sign-in; otherwise it names the
            // subscription.
            bool allowed = subscribed && c.SignedIn;
            cloudLocked.Visible = !allowed;
            cloudLocked.Title = subscribed ? "career.cloudErrNotSignedIn" : "career.cloudSubscriptionOnly";
            cloudBody.Visible = allowed;
            autoPanel.Visible = allowed;
            // Both redraws read local state only: stored options and the cached entries.
            ShowAuto();
            ShowList();
            InvalidateMeasure();
        }

        public override void Activated()
        {
            // Refreshes quietly on activation when signed in; the task is not awaited, so failures
            // show only in the status text. The subscription is not checked here.
            if (Functions.Cloud.SignedIn)
            {
                _ = RefreshList(false);
            }
        }

        private async Task RefreshList(bool report)
        {
            // A refresh already in progress wins; this call is dropped, not queued.
            if (busy)
            {
                return;
            }

            busy = true;
            refresh.Enabled = false;
            cloudStatus.Text = "career.cloudBackupWorking";
            try
            {
                CareerCloudResult r = await Functions.CloudListAsync();
                if (r.Ok)
                {
                    // On failure entries keeps the previous list, so stale rows stay visible next
                    // to the error status.
                    entries = r.Entries;
                    // The quota hint is built by replacing the {manual} and {auto} placeholders
                    // with the server's retention counts.
                    quota.Text = UiText.Raw(
                        Tr.T("career.cloudQuotaHint")
                            .Replace("{manual}", r.KeepManual.ToString(Inv))
                            .Replace("{auto}", r.KeepAuto.ToString(Inv)));
                    cloudStatus.Text = UiText.Raw("");
                }
                else
                {
                    cloudStatus.Text = UiText.Raw(ErrorText(r));
                    if (report)
                    {
                        Dialogs.Error(Tr.T("career.cloudBackupTitle"), ErrorText(r), FindForm());
                    }
                }
            }
            finally
            {
                // Runs even if the call throws, so the refresh key is never left disabled. The
                // auto panel is redrawn too, because its stored options may have changed.
                busy = false;
                refresh.Enabled = true;
                ShowList();
                ShowAuto();
                InvalidateMeasure();
            }
        }

        private void ShowList()
        {
            // Exactly one of the table and the empty message is visible.
            list.Visible = entries.Count > 0;
            cloudEmpty.Visible = entries.Count == 0;
            // Each entry becomes a row of time, auto/manual tag, pilot summary, size, Restore and
            // Delete. The summary adds the rank and location only when non-empty.
            list.SetRows(entries.Select(e => new[]
            {
                SkCell.Of(Time(e.CreatedAtUnixMs)),
                SkCell.TagOf(Tr.T(e.IsAuto ? "career.cloudAutoKind" : "career.cloudManualKind"),
                    e.IsAuto ? Kind.Neutral : Kind.Primary),
                SkCell.Of(
                    e.PilotName + (e.CareerRankName.Length > 0 ? "  ·  " + e.CareerRankName : ""),
                    Tr.T("career.totalLegs") + " " + e.TotalLegs.ToString(Inv) + "  ·  " +
                    Money(e.Balance) +
                    (e.CurrentLocation.Length > 0 ? "  ·  " + e.CurrentLocation : "")),
                SkCell.Of(
                    e.StateBytes < 1024
                        ? e.StateBytes.ToString(Inv) + " B"
                        : (e.StateBytes / 1024.0).ToString("0.0", Inv) + " KB"),
                SkCell.ButtonOf(Tr.T("career.cloudRestore")),
                SkCell.ButtonOf(Tr.T("career.cloudDelete"), Kind.Error)
            }).ToArray());
        }

        private static string Time(long unixMs)
        {
            // Zero or negative timestamps show "--". Others are converted to local time and
            // formatted with the invariant culture, e.g. "2024-01-05 14:30" style.
            return unixMs <= 0
                ? "--"
                : DateTimeOffset.FromUnixTimeMilliseconds(unixMs)
                    .LocalDateTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        }

        private async Task Backup(bool force)
        {
            // The key is disabled only while the call is awaited; the finally re-enables it even
            // if the call throws.
            backup.Enabled = false;
            cloudStatus.Text = "career.cloudBackupWorking";
            CareerCloudResult r;
            try
            {
                r = await Functions.CloudBackupAsync(force);
            }
            finally
            {
                backup.Enabled = true;
            }

            cloudStatus.Text = UiText.Raw("");
            // A regression is the one failure the user gets a choice about, and
            // only as a deliberate second run — never a silent overwrite.
            if (r.Code == "regression" && !force)
            {
                if (Dialogs.Confirm(
                    Tr.T("career.cloudBackupNow"), Tr.T("career.cloudForceConfirm"),
                    null, null, false, FindForm()))
                {
                    await Backup(true);
                }

                // Declining or running the forced backup both return here. The forced run does its
                // own reporting and refresh, so this call does not refresh again.
                return;
            }

            if (r.Ok)
            {
                Dialogs.Success(
                    Tr.T("career.cloudBackupTitle"), Tr.T("career.cloudBackupDone"), FindForm());
            }
            else
            {
                Dialogs.Error(Tr.T("career.cloudBackupTitle"), ErrorText(r), FindForm());
            }

            // The list is refreshed after success or failure without report, so a failure raises
            // only the one dialog above.
            await RefreshList(false);
        }

        /// <summary>
        /// Restore only reports the outcome; it disables no keys and does not refresh the list.
        /// </summary>
        private async Task Restore(CareerCloudEntry e)
        {
            if (!Dialogs.Confirm(
                Tr.T("career.cloudRestore"),
                Tr.T("career.cloudRestoreConfirm") + "\n" + Time(e.CreatedAtUnixMs) + "  " + e.PilotName,
                null, null, false, FindForm()))
            {
                return;
            }

            cloudStatus.Text = "career.cloudBackupWorking";
            CareerCloudResult r = await Functions.CloudRestoreAsync(e.BackupId);
            cloudStatus.Text = UiText.Raw("");
            if (r.Ok)
            {
                Dialogs.Success(
                    Tr.T("career.cloudRestore"),
                    Tr.T("career.cloudRestoreDone") +
                    (r.RollbackPath.Length > 0 ? "\n" + Tr.T("career.cloudRollbackKept") : ""),
                    FindForm());
            }
            else
            {
                Dialogs.Error(Tr.T("career.cloudRestore"), ErrorText(r), FindForm());
            }
        }

        private async Task DeleteOne(CareerCloudEntry e)
        {
            if (!Dialogs.Confirm(
                Tr.T("career.cloudDelete"),
                Tr.T("career.cloudDeleteConfirm") + "\n" + Time(e.CreatedAtUnixMs) + "  " + e.PilotName,
                null, null, true, FindForm()))
            {
                return;
            }

            CareerCloudResult r = await Functions.CloudDeleteAsync(e.BackupId);
            // A not_found result counts as done, because the backup is already gone; any other
            // failure is reported. The list is refreshed either way.
            if (!r.Ok && r.Code != "not_found")
            {
                Dialogs.Error(Tr.T("career.cloudDelete"), ErrorText(r), FindForm());
            }

            await RefreshList(false);
        }

        /// <summary>
        /// Deletes the local save and its cloud backups after a confirmation.
        /// </summary>
        private async Task DeleteEverywhere(SkKey key)
        {
            if (
                !Dialogs.Confirm(
                    Tr.T("career.deleteSaveTitle"),
                    Tr.T("career.deleteSaveConfirm"),
                    Tr.T("career.deleteSave"), null, true, FindForm()))
            {
                return;
            }
            // The key is re-enabled in the finally, so a throwing call still leaves it usable.
            key.Enabled = false;
            CareerCloudResult r;
            try
            {
                r = await Functions.DeleteSaveEverywhereAsync();
            }
            finally
            {
                key.Enabled = true;
            }

            if (r.Ok)
            {
                Dialogs.Success(
                    Tr.T("career.deleteSaveTitle"),
                    r.Deleted > 0
                        ? Tr.F("career.deleteSaveDone", ("value", r.Deleted))
                        : Tr.T("career.deleteSaveLocalOnlyDone"),
                    FindForm());
            }
            else if (r.Code == "cloud_partial")
            {
                Dialogs.Warn(
                    Tr.T("career.deleteSaveTitle"),
                    Tr.F("career.deleteSaveCloudFailed", ("value", ErrorText(new CareerCloudResult
                        {
                            Code = "cloud_error", Message = r.Message
                        }))),
                    FindForm());
            }
            else
            {
                Dialogs.Error(Tr.T("career.deleteSaveTitle"), ErrorText(r), FindForm());
            }

            // The cached list is cleared whatever the outcome and redrawn without asking the
            // server, so the table shows empty until the next refresh.
            entries = Array.Empty<CareerCloudEntry>();
            ShowList();
            InvalidateMeasure();
        }

        /// <summary>
        /// Maps known result codes to translated messages, with network_error and bad_response
        /// sharing one. Unknown codes skip translation and show the server message, or the bare
        /// code when there is no message.
        /// </summary>
        private static string ErrorText(CareerCloudResult r)
        {
            string key;
            switch (r.Code)
            {
                case "not_signed_in":
                    key = "career.cloudErrNotSignedIn";
                    break;
                case "not_subscribed":
                    key = "career.cloudErrNotSubscribed";
                    break;
                case "network_error":
                case "bad_response":
                    key = "career.cloudErrNetwork";
                    break;
                case "invalid_save":
                    key = "career.cloudErrInvalidSave";
                    break;
                case "regression":
                    key = "career.cloudErrRegression";
                    break;
                case "corrupted":
                    key = "career.cloudErrCorrupted";
                    break;
                case "no_local_save":
                    key = "career.cloudErrNoLocalSave";
                    break;
                case "not_found":
                    key = "career.cloudErrNotFound";
                    break;
                case "storage_error":
                    key = "career.cloudErrStorage";
                    break;
                case "restore_verify":
                    key = "career.cloudErrRestoreVerify";
                    break;
                default:
                    return r.Message.Length > 0 ? r.Message : r.Code;
            }

            // The save's validation reason, when one was given, follows the message.
            string text = Tr.T(key);
            if (r.Reason.Length > 0)
            {
                // The reason code is wrapped in a CareerSaveValidation only to turn it into its
                // translatable ReasonKey.
                text += "\n" + Tr.T(new CareerSaveValidation { Code = r.Reason }.ReasonKey);
            }

            return text;
        }

        private void ShowAuto()
        {
            // Controls are set from stored options under the syncing flag so their change events
            // do not call SaveAuto back.
            CareerCloudOptions o = Functions.Cloud.LoadOptions();
            syncing = true;
            auto.Checked = o.AutoBackupEnabled;
            // Minutes are rounded to whole hours with a floor of 1. For example, 360 gives 6
            // (index 2), 0 gives 1 (index 0), and 90 gives 2, which is not in the table, so the
            // select falls back to index 1.
            int hours = Math.Max(1, (int)Math.Round(o.AutoBackupMinIntervalMinutes / 60.0));
            int i = Array.IndexOf(IntervalHours, hours);
            interval.SelectedIndex = i >= 0 ? i : 1;
            // The interval can be changed only while auto backup is on; SaveAuto applies the same
            // rule after each change.
            interval.Enabled = o.AutoBackupEnabled;
            syncing = false;

            // Unknown or empty status values map to null, and then only the time is shown.
            string status = o.LastAutoBackupStatus == "ok"
                ? "career.cloudStatusOk"
                : o.LastAutoBackupStatus == "skipped"
                    ? "career.cloudStatusSkipped"
                    : o.LastAutoBackupStatus == "failed"
                        ? "career.cloudStatusFailed"
                        : null;
            // Uses the later of the last successful backup and the last attempt. When both are
            // zero or less it shows "never".
            long when = Math.Max(o.LastAutoBackupUnixMs, o.LastAutoAttemptUnixMs);
            lastAuto.Text = when <= 0
                ? "career.cloudNever"
                : UiText.Raw(Time(when) + (status == null ? "" : "  ·  " + Tr.T(status)));
        }

        private void SaveAuto()
        {
            if (syncing)
            {
                return;
            }

            // Reloads the stored options and overwrites only the two fields these controls own
            // before saving.
            CareerCloudOptions o = Functions.Cloud.LoadOptions();
            o.AutoBackupEnabled = auto.Checked;
            int i = interval.SelectedIndex;
            // An index outside the array falls back to index 1, i.e. 180 minutes. Index 4 stores
            // 24 * 60 = 1440.
            o.AutoBackupMinIntervalMinutes = IntervalHours[i >= 0 && i < IntervalHours.Length ? i : 1] * 60;
            Functions.Cloud.SaveOptions(o);
            interval.Enabled = o.AutoBackupEnabled;
        }
    }
}
