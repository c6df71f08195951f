// Small working replacement for the logbook cloud backup server, which cannot be had. The history
// cloud client (Functions.History.HistoryCloud) posts JSON with the account's "email" to
// https://{BackendHost}/history/{action} through an HttpClient over this handler. Each account's
// records are kept in its folder, EMAIL/ID.json (EMAIL and ID as escaped in a URL), each file the
// record's "data" as sent: "status" answers their ids, count, bytes and last upload (the newest file's time),
// "backup" adds the "records" ({id, data}) sent, "restore" answers them, "deleteAll" removes them.
// A body that does not read gets "bad_request", one without an e-mail "not_signed_in".
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace quadaTro.Backend;

public sealed class HistoryCloudServerStandIn(string folder) : HttpMessageHandler
{
    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        JsonObject? body;
        try
        {
            body = JsonNode.Parse(request.Content == null ? "" : await request.Content.ReadAsStringAsync().ConfigureAwait(false)) as JsonObject;
        }
        catch (JsonException)
        {
            body = null;
        }
        if (body == null) return ServerFiles.Answer(request, HttpStatusCode.BadRequest, new JsonObject { ["ok"] = false, ["code"] = "bad_request", ["message"] = "The request could not be read." });
        var email = Text(body["email"])?.Trim() ?? "";
        // "." or ".." names no account's folder.
        if (email.Trim('.').Length == 0) return ServerFiles.Answer(request, HttpStatusCode.Unauthorized, new JsonObject { ["ok"] = false, ["code"] = "not_signed_in" });
        var account = Path.Combine(folder, Uri.EscapeDataString(email));
        var files = Directory.Exists(account) ? Directory.GetFiles(account, "*.json") : [];
        string Id(string file) => Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(file));
        switch (request.RequestUri?.Segments.Last())
        {
            case "status":
                return ServerFiles.Answer(request, HttpStatusCode.OK, new JsonObject
                {
                    ["ok"] = true,
                    ["ids"] = new JsonArray(files.Select(f => (JsonNode?)Id(f)).ToArray()),
                    ["count"] = files.Length,
                    ["totalBytes"] = files.Sum(f => new FileInfo(f).Length),
                    ["lastUploadUnixMs"] = files.Length == 0 ? 0 : new DateTimeOffset(files.Max(File.GetLastWriteTimeUtc)).ToUnixTimeMilliseconds(),
                });
            case "backup":
                var records = (body["records"] as JsonArray)?.Select(r => r as JsonObject).Select(r => (Id: Text(r?["id"]) ?? "", Data: Text(r?["data"]))).ToList();
                if (records == null || records.Any(r => r.Id.Length == 0 || r.Data == null))
                    return ServerFiles.Answer(request, HttpStatusCode.BadRequest, new JsonObject { ["ok"] = false, ["code"] = "bad_request", ["message"] = "The records could not be read." });
                Directory.CreateDirectory(account);
                foreach (var (id, data) in records) File.WriteAllText(Path.Combine(account, Uri.EscapeDataString(id) + ".json"), data);
                return ServerFiles.Answer(request, HttpStatusCode.OK, new JsonObject { ["ok"] = true });
            case "restore":
                return ServerFiles.Answer(request, HttpStatusCode.OK, new JsonObject
                {
                    ["ok"] = true,
                    ["records"] = new JsonArray(files.Select(f => (JsonNode?)new JsonObject { ["id"] = Id(f), ["data"] = File.ReadAllText(f) }).ToArray()),
                });
            case "deleteAll":
                if (Directory.Exists(account)) Directory.Delete(account, true);
                return ServerFiles.Answer(request, HttpStatusCode.OK, new JsonObject { ["ok"] = true });
            default:
                return ServerFiles.Answer(request, HttpStatusCode.NotFound, new JsonObject { ["ok"] = false, ["code"] = "not_found" });
        }
    }

    private static string? Text(JsonNode? node) => node is JsonValue value && value.TryGetValue<string>(out var text) ? text : null;
}
