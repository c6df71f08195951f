using System.Text;
using System.Text.Json;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Core.State;

namespace quadaTro.Functions.Career;

/// <summary>The local save check and the cloud backups of the save.</summary>
public sealed partial class CareerFunctions
{
    /// <summary>Whether the save file reads back; null when there is no save file.</summary>
    public CareerSaveValidation? CheckLocalSave()
    {
        // A missing file gives null rather than a result, so callers can tell "no save" from a
        // save that fails to read.
        if (!File.Exists(SavePath)) return null;
        try
        {
            // Only whether Parse throws matters; its result is dropped, and each caught exception
            // type maps to one code.
            Parse(File.ReadAllText(SavePath));
            return new CareerSaveValidation();
        }
        catch (JsonException) { return new CareerSaveValidation { Code = "corrupted" }; }
        catch (InvalidDataException) { return new CareerSaveValidation { Code = "incomplete" }; }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { return new CareerSaveValidation { Code = "unreadable" }; }
    }

    public Task<CareerCloudResult> CloudListAsync() => Cloud.ListAsync();

    public Task<CareerCloudResult> CloudBackupAsync(bool force) => BackupAsync(false, force);

    private async Task<CareerCloudResult> BackupAsync(bool auto, bool force)
    {
        // Both are needed: the file's bytes are uploaded, and the loaded save in the store
        // supplies the summary shown with the backup.
        if (!File.Exists(SavePath) || store.Save is not { } s) return CareerCloudResult.Fail("no_local_save");
        // The file is read again here, so a save that no longer reads back is never uploaded;
        // Reason carries the check's code.
        if (CheckLocalSave() is { Valid: false } check) return new CareerCloudResult { Code = "invalid_save", Reason = check.Code };
        var about = new CareerCloudEntry
        {
            PilotName = s.PilotName, CareerRankName = Tr.T("career.level." + s.CareerLevel), TotalLegs = s.TotalLegs,
            Balance = s.Balance, CurrentLocation = s.CurrentLocation,
        };
        return await Cloud.BackupAsync(File.ReadAllBytes(SavePath), about, auto, force);
    }

    /// <summary>After a settled flight: backs up when automatic backups are on and the interval has passed.</summary>
    private async Task AutoBackupAsync()
    {
        var o = Cloud.LoadOptions();
        var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // The interval runs from the last successful backup, not the last attempt, so skipped or
        // failed attempts retry after the next settled flight. With 30 minutes the gap is
        // 1,800,000 ms.
        if (!o.AutoBackupEnabled || now - o.LastAutoBackupUnixMs < o.AutoBackupMinIntervalMinutes * 60_000L) return;
        // The attempt time is kept even when the backup is skipped.
        o.LastAutoAttemptUnixMs = now;
        if (!SubscriptionStatus.IsActive() || !Cloud.SignedIn) o.LastAutoBackupStatus = "skipped";
        else if ((await BackupAsync(true, false)).Ok) (o.LastAutoBackupStatus, o.LastAutoBackupUnixMs) = ("ok", now);
        else o.LastAutoBackupStatus = "failed";
        Cloud.SaveOptions(o);
    }

    /// <summary>Replaces the save with a backup that reads back; the old save is kept beside it.</summary>
    public async Task<CareerCloudResult> CloudRestoreAsync(string backupId)
    {
        var (r, bytes) = await Cloud.RestoreAsync(backupId);
        if (!r.Ok || bytes == null) return r;
        // The backup is checked before the local file is touched, so one that fails to parse never
        // replaces the save.
        try { Parse(Encoding.UTF8.GetString(bytes)); }
        catch (Exception e) when (e is JsonException or InvalidDataException) { return CareerCloudResult.Fail("restore_verify", e.Message); }
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SavePath)!);
            if (File.Exists(SavePath))
            {
                // One rollback file per save; an earlier one is overwritten.
                r.RollbackPath = SavePath + ".rollback";
                File.Copy(SavePath, r.RollbackPath, true);
            }
            File.WriteAllBytes(SavePath, bytes);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException) { return CareerCloudResult.Fail("storage_error", e.Message); }
        // Reloads so the store matches the file just written.
        await LoadAsync();
        return r;
    }

    public Task<CareerCloudResult> CloudDeleteAsync(string backupId) => Cloud.DeleteAsync(backupId);

    /// <summary>Deletes the local save, then every cloud backup when the cloud is open to the pilot.</summary>
    public async Task<CareerCloudResult> DeleteSaveEverywhereAsync()
    {
        var local = await DeleteSaveAsync();
        if (!local.Success) return CareerCloudResult.Fail("storage_error", local.Detail);
        // Without a subscription or sign-in, deleting the local save alone counts as success.
        if (!SubscriptionStatus.IsActive() || !Cloud.SignedIn) return new CareerCloudResult { Ok = true };
        var r = await Cloud.DeleteAllAsync();
        // The message is used when there is one, else the code.
        return r.Ok ? r : CareerCloudResult.Fail("cloud_partial", r.Message.Length > 0 ? r.Message : r.Code);
    }
}
