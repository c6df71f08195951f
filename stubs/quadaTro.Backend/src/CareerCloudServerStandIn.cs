// Small working replacement for the career cloud backup server, which cannot be had. The career
// cloud client (Core.State.CareerCloud) posts JSON with the account's email and code to
// https://{BackendHost}/career/{action} through an HttpClient over this handler. Each account's
// backups are kept in the folder given, one file each, EMAIL/BACKUPID.json: what the backup post
// sent (the save as base64 "data", auto, pilotName, rank, totalLegs, balance, location) with its
// createdAt (Unix ms) and bytes. "list" answers the entries without the save and the counts kept
// (keepManual, keepAuto; the oldest of a kind is dropped first); "backup" refuses a save with fewer
// legs than the newest backup ("regression") unless forced; "restore" answers the save; "delete"
// and "deleteAll" answer how many went. A post without an e-mail, an unknown backup id or a broken
// body is answered {ok:false, code, message}.
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace quadaTro.Backend;

public sealed class CareerCloudServerStandIn(string folder) : HttpMessageHandler
{
    private const int KeepManual = 10;
    private const int KeepAuto = 5;
    private readonly object gate = new();

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var text = request.Content == null ? "" : await request.Content.ReadAsStringAsync().ConfigureAwait(false);
        var action = request.RequestUri?.AbsolutePath.Split('/').LastOrDefault() ?? "";
        HttpStatusCode status;
        JsonObject answer;
        try
        {
            lock (gate) (status, answer) = Answer(action, JsonNode.Parse(text) as JsonObject ?? throw new JsonException("not an object"));
        }
        catch (Exception e) when (e is JsonException or InvalidOperationException or FormatException)
        {
            (status, answer) = Fail(HttpStatusCode.BadRequest, "bad_request", e.Message);
        }
        return ServerFiles.Answer(request, status, answer);
    }

    private (HttpStatusCode, JsonObject) Answer(string action, JsonObject body)
    {
        var email = ((string?)body["email"] ?? "").Trim().ToLowerInvariant();
        if (!ServerFiles.Plain(email)) return Fail(HttpStatusCode.Unauthorized, "not_signed_in", "No account e-mail.");
        var account = Path.Combine(folder, email);
        var id = (string?)body["backupId"] ?? "";
        var file = Path.Combine(account, id + ".json");
        if (action is "restore" or "delete" && (!ServerFiles.Plain(id) || !File.Exists(file)))
            return Fail(HttpStatusCode.NotFound, "not_found", "No backup " + id + ".");
        switch (action)
        {
            case "list":
                var entries = new JsonArray();
                foreach (var e in Entries(account))
                {
                    e.Remove("data");
                    entries.Add(e);
                }
                return Ok(new JsonObject { ["keepManual"] = KeepManual, ["keepAuto"] = KeepAuto, ["entries"] = entries });
            case "backup":
                var save = Convert.FromBase64String((string?)body["data"] ?? "");
                if (save.Length == 0) return Fail(HttpStatusCode.BadRequest, "bad_request", "No save.");
                var kept = Entries(account);
                if ((bool?)body["force"] != true && kept.Count > 0 && ((int?)kept[0]["totalLegs"] ?? 0) > ((int?)body["totalLegs"] ?? 0))
                    return Fail(HttpStatusCode.Conflict, "regression", "The newest backup has more legs.");
                foreach (var name in new[] { "email", "code", "force" }) body.Remove(name);
                id = Guid.NewGuid().ToString("N");
                // Later than the newest, so the order of the backups is the order they came in.
                var now = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), kept.Count > 0 ? ((long?)kept[0]["createdAt"] ?? 0) + 1 : 0);
                body["createdAt"] = now;
                body["bytes"] = save.Length;
                Directory.CreateDirectory(account);
                File.WriteAllText(Path.Combine(account, id + ".json"), body.ToJsonString());
                var auto = (bool?)body["auto"] == true;
                foreach (var old in kept.Where(e => ((bool?)e["auto"] == true) == auto).Skip((auto ? KeepAuto : KeepManual) - 1))
                    File.Delete(Path.Combine(account, (string?)old["backupId"] + ".json"));
                return Ok(new JsonObject { ["backupId"] = id, ["createdAt"] = now, ["keepManual"] = KeepManual, ["keepAuto"] = KeepAuto });
            case "restore":
                var backup = (JsonObject)JsonNode.Parse(File.ReadAllText(file))!;
                return Ok(new JsonObject { ["backupId"] = id, ["data"] = (string?)backup["data"] });
            case "delete":
                File.Delete(file);
                return Ok(new JsonObject { ["deleted"] = 1 });
            case "deleteAll":
                var all = Entries(account);
                foreach (var e in all) File.Delete(Path.Combine(account, (string?)e["backupId"] + ".json"));
                return Ok(new JsonObject { ["deleted"] = all.Count });
            default:
                return Fail(HttpStatusCode.NotFound, "unknown_action", "No action " + action + ".");
        }
    }

    /// <summary>The account's backups, newest first; a backup's id is its file's name.</summary>
    private static List<JsonObject> Entries(string account) => !Directory.Exists(account) ? [] : Directory.GetFiles(account, "*.json")
        .Select(f =>
        {
            var e = (JsonObject)JsonNode.Parse(File.ReadAllText(f))!;
            e["backupId"] = Path.GetFileNameWithoutExtension(f);
            return e;
        })
        .OrderByDescending(e => (long?)e["createdAt"] ?? 0).ToList();

    private static (HttpStatusCode, JsonObject) Ok(JsonObject answer)
    {
        answer["ok"] = true;
        return (HttpStatusCode.OK, answer);
    }

    private static (HttpStatusCode, JsonObject) Fail(HttpStatusCode status, string code, string message) =>
        (status, new JsonObject { ["ok"] = false, ["code"] = code, ["message"] = message });
}
