using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using quadaTro.Core.Backend;
using quadaTro.Core.Data;
using Serilog;

namespace quadaTro.Core.State;

/// <summary>
/// The career cloud backup client. Each request is a JSON post to https://{BackendHost}/career/{action}
/// with the account's email and code; the <see cref="HttpClient"/> given to it decides which server
/// answers. Backups need an active subscription and a signed-in account.
/// </summary>
public sealed class CareerCloud
{
    private static readonly ILogger log = Log.ForContext<CareerCloud>();
    private readonly SettingsStore settings;
    private readonly HttpClient http;
    private readonly string optionsPath;

    public CareerCloud(SettingsStore settings, HttpClient http, string? optionsPath = null)
    {
        this.settings = settings;
        this.http = http;
        // Without a given path, the options live under AppData.Root in career/cloud.json.
        this.optionsPath = optionsPath ?? Path.Combine(AppData.Root, "career", "cloud.json");
    }

    /// <summary>An account is signed in: a purchased licence with its email.</summary>
    public bool SignedIn => AccountRequest.SignedIn(settings.Current);

    /// <summary>
    /// When Read gives null, default options are used.
    /// </summary>
    public CareerCloudOptions LoadOptions() => JsonFiles.Read<CareerCloudOptions>(optionsPath) ?? new();

    public void SaveOptions(CareerCloudOptions options)
    {
        try
        {
            JsonFiles.Write(optionsPath, options);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            // A failed write is only logged; the caller is not told.
            log.Warning(e, "Writing {Path} failed", optionsPath);
        }
    }

    public Task<CareerCloudResult> ListAsync() => AskAsync("list", new JsonObject());

    /// <summary>Uploads a save; <paramref name="force"/> overwrites a cloud copy with more progress.</summary>
    public Task<CareerCloudResult> BackupAsync(byte[] save, CareerCloudEntry about, bool auto, bool force) => AskAsync("backup", new JsonObject
    {
        ["data"] = Convert.ToBase64String(save),
        ["auto"] = auto,
        ["force"] = force,
        ["pilotName"] = about.PilotName,
        ["rank"] = about.CareerRankName,
        ["totalLegs"] = about.TotalLegs,
        ["balance"] = about.Balance,
        ["location"] = about.CurrentLocation,
    });

    /// <summary>Fetches a backup: the answer and, when it succeeded, the save's bytes.</summary>
    public async Task<(CareerCloudResult Result, byte[]? Save)> RestoreAsync(string backupId)
    {
        byte[]? data = null;
        // The callback runs only when the answer's ok is true.
        var r = await AskAsync("restore", new JsonObject { ["backupId"] = backupId }, answer =>
        {
            // Bad base64 leaves data null, and a missing "data" field decodes to an empty array.
            try { data = Convert.FromBase64String((string?)answer["data"] ?? ""); }
            catch (FormatException) { }
        }).ConfigureAwait(false);
        // A successful answer without bytes becomes a "corrupted" failure, and the save is
        // returned only with Ok.
        if (r.Ok && (data == null || data.Length == 0)) r = CareerCloudResult.Fail("corrupted");
        return (r, r.Ok ? data : null);
    }

    public Task<CareerCloudResult> DeleteAsync(string backupId) => AskAsync("delete", new JsonObject { ["backupId"] = backupId });

    public Task<CareerCloudResult> DeleteAllAsync() => AskAsync("deleteAll", new JsonObject());

    private async Task<CareerCloudResult> AskAsync(string action, JsonObject body, Action<JsonObject>? read = null)
    {
        var (answer, code, message) = await AccountRequest.PostAsync(http, settings.Current, "career/" + action, body).ConfigureAwait(false);
        // No parsed answer: the failure carries the code and message from PostAsync.
        if (answer == null) return CareerCloudResult.Fail(code, message);
        // Only a literal true counts as ok; entries that are not objects are skipped, and missing
        // fields default to empty or 0.
        var r = new CareerCloudResult
        {
            Ok = (bool?)answer["ok"] == true,
            Code = (string?)answer["code"] ?? "",
            Message = (string?)answer["message"] ?? "",
            Reason = (string?)answer["reason"] ?? "",
            KeepManual = (int?)answer["keepManual"] ?? 0,
            KeepAuto = (int?)answer["keepAuto"] ?? 0,
            Deleted = (int?)answer["deleted"] ?? 0,
            Entries = (answer["entries"] as JsonArray ?? []).OfType<JsonObject>().Select(e => new CareerCloudEntry
            {
                BackupId = (string?)e["backupId"] ?? "",
                CreatedAtUnixMs = (long?)e["createdAt"] ?? 0,
                IsAuto = (bool?)e["auto"] == true,
                PilotName = (string?)e["pilotName"] ?? "",
                CareerRankName = (string?)e["rank"] ?? "",
                TotalLegs = (int?)e["totalLegs"] ?? 0,
                Balance = (double?)e["balance"] ?? 0,
                CurrentLocation = (string?)e["location"] ?? "",
                StateBytes = (int?)e["bytes"] ?? 0,
            }).ToList(),
        };
        // A failed answer without a code gets "bad_response", so callers can still branch on a
        // code.
        if (!r.Ok && r.Code.Length == 0) r.Code = "bad_response";
        if (r.Ok) read?.Invoke(answer);
        return r;
    }
}
