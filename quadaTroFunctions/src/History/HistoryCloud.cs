using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using quadaTro.Core.Backend;
using quadaTro.Core.Data;
using quadaTro.Core.State;
using Serilog;

namespace quadaTro.Functions.History;

/// <summary>
/// The logbook's cloud backup. Each request is a JSON post to https://{BackendHost}/history/{action}
/// with the account's email and code; the <see cref="HttpClient"/> given to it decides which server
/// answers. It needs an active subscription and a signed-in account. The options (automatic backup
/// after each logged flight, at most once per interval) are kept in history/cloud.json.
/// </summary>
public sealed class HistoryCloud
{
    private static readonly ILogger log = Log.ForContext<HistoryCloud>();
    private readonly SettingsStore settings;
    private readonly HttpClient http;
    private readonly string optionsPath;
    private FlightLogFunctions logbook = null!;

    public HistoryCloud(SettingsStore settings, HttpClient http, string? optionsPath = null)
    {
        this.settings = settings;
        this.http = http;
        this.optionsPath = optionsPath ?? Path.Combine(AppData.Root, "history", "cloud.json");
    }

    internal void Attach(FlightLogFunctions log) => logbook = log;

    public HistoryCloudOptions LoadOptions() => JsonFiles.Read<HistoryCloudOptions>(optionsPath) ?? new();

    public void SetOptions(bool? enabled = null, int? intervalMinutes = null) => Save(o =>
    {
        o.AutoBackupEnabled = enabled ?? o.AutoBackupEnabled;
        o.AutoBackupMinIntervalMinutes = intervalMinutes ?? o.AutoBackupMinIntervalMinutes;
    });

    private void Save(Action<HistoryCloudOptions> change)
    {
        var options = LoadOptions();
        change(options);
        try
        {
            JsonFiles.Write(optionsPath, options);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            log.Warning(e, "Writing {Path} failed", optionsPath);
        }
    }

    /// <summary>The counts here and in the cloud; the cloud's are only known when CloudOk.</summary>
    public async Task<HistoryCloudStatus> StatusAsync()
    {
        var local = logbook.Read();
        var (r, answer) = await AskAsync("status", new JsonObject()).ConfigureAwait(false);
        var status = new HistoryCloudStatus { LocalCount = local.Count, CloudOk = r.Ok, CloudCode = r.Code, CloudMessage = r.Message };
        if (!r.Ok || answer == null) return status;
        var ids = new HashSet<string>((answer["ids"] as JsonArray)?.Select(x => (string?)x ?? "") ?? []);
        var mine = new HashSet<string>(local.Select(x => x.Id));
        status.CloudCount = (int?)answer["count"] ?? ids.Count;
        status.CloudMaxRecords = (int?)answer["maxRecords"] ?? 0;
        status.CloudTotalBytes = (long?)answer["totalBytes"] ?? 0;
        status.CloudLastUploadUnixMs = (long?)answer["lastUploadUnixMs"] ?? 0;
        status.PendingUpload = mine.Count(id => !ids.Contains(id));
        status.PendingDownload = ids.Count(id => !mine.Contains(id));
        status.CloudIds = ids;
        return status;
    }

    /// <summary>Uploads the flights the cloud lacks; <paramref name="reason"/> is "manual" or "auto".</summary>
    public async Task<HistoryCloudResult> BackupAsync(string reason)
    {
        var status = await StatusAsync().ConfigureAwait(false);
        if (!status.CloudOk) return HistoryCloudResult.Fail(status.CloudCode, status.CloudMessage);
        var records = new JsonArray();
        foreach (var r in logbook.Read().Where(r => !status.CloudIds.Contains(r.Id)))
            records.Add(new JsonObject { ["id"] = r.Id, ["data"] = JsonSerializer.Serialize(r) });
        if (records.Count == 0) return new HistoryCloudResult { Ok = true };
        var count = records.Count;
        var (result, _) = await AskAsync("backup", new JsonObject { ["reason"] = reason, ["records"] = records }).ConfigureAwait(false);
        if (result.Ok) result.Uploaded = count;
        return result;
    }

    /// <summary>Brings the cloud's flights the logbook lacks into it; records that do not read count as corrupted.</summary>
    public async Task<HistoryCloudResult> RestoreAsync()
    {
        var (result, answer) = await AskAsync("restore", new JsonObject()).ConfigureAwait(false);
        if (!result.Ok || answer == null) return result;
        var records = new List<FlightLogRecord>();
        foreach (var item in (answer["records"] as JsonArray)?.OfType<JsonObject>() ?? [])
        {
            try
            {
                if (JsonSerializer.Deserialize<FlightLogRecord>((string?)item["data"] ?? "") is { } r) records.Add(r);
                else result.Corrupted++;
            }
            catch (JsonException)
            {
                result.Corrupted++;
            }
        }
        result.Restored = await logbook.MergeAsync(records).ConfigureAwait(false);
        return result;
    }

    public async Task<HistoryCloudResult> DeleteAllAsync() => (await AskAsync("deleteAll", new JsonObject()).ConfigureAwait(false)).Result;

    /// <summary>After a flight is logged: backs up when automatic backup is on and its interval has passed.</summary>
    internal async Task AutoBackupAsync()
    {
        var options = LoadOptions();
        var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        if (!options.AutoBackupEnabled || now - options.LastAutoAttemptUnixMs < options.AutoBackupMinIntervalMinutes * 60000L) return;
        var r = await BackupAsync("auto").ConfigureAwait(false);
        Save(o =>
        {
            o.LastAutoAttemptUnixMs = now;
            if (r.Ok) o.LastAutoBackupUnixMs = now;
            o.LastAutoBackupStatus = r.Ok ? "ok" : "failed";
            o.LastAutoBackupCode = r.Code;
            o.LastAutoBackupMessage = r.Message;
        });
    }

    private async Task<(HistoryCloudResult Result, JsonObject? Answer)> AskAsync(string action, JsonObject body)
    {
        var (answer, code, message) = await AccountRequest.PostAsync(http, settings.Current, "history/" + action, body).ConfigureAwait(false);
        if (answer == null) return (HistoryCloudResult.Fail(code, message), null);
        var ok = (bool?)answer["ok"] == true;
        return (new HistoryCloudResult { Ok = ok, Code = (string?)answer["code"] ?? (ok ? "" : "failed"), Message = (string?)answer["message"] ?? "" }, answer);
    }
}
