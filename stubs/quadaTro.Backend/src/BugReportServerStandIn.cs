// Small working replacement for the bug-report server, which cannot be had. The report client
// (Functions.Diagnostics.BugReportService) posts multipart form data to
// https://{BackendHost}/bugreport through an HttpClient over this handler. Each report is kept in
// a folder of its own, named by its report id (UTC time and a random part): each part as sent, a
// file part (the log, session.log; the screenshots) under its file name (a name already taken gets
// a number before it), the others (description, contact, version, logLines) as NAME.txt. It answers
// {"ok":true,"reportId"}; a body that does not read as multipart, or a part without a plain name,
// gets "bad_request", one without a description "empty_description".
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;

namespace quadaTro.Backend;

public sealed class BugReportServerStandIn(string folder) : HttpMessageHandler
{
    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var parts = new List<(string Name, bool IsFile, byte[] Bytes)>();
        try
        {
            foreach (var part in (await request.Content.ReadAsMultipartAsync(cancellationToken).ConfigureAwait(false)).Contents)
            {
                var file = part.Headers.ContentDisposition?.FileName?.Trim('"');
                parts.Add((file ?? part.Headers.ContentDisposition?.Name?.Trim('"') ?? "", file != null, await part.ReadAsByteArrayAsync().ConfigureAwait(false)));
            }
        }
        catch (Exception e) when (e is IOException or ArgumentException or InvalidOperationException)
        {
            parts = null;
        }
        // A name that is not a plain file name (empty, a path, "..") names no file of the report.
        if (parts == null || parts.Any(p => !ServerFiles.Plain(p.Name)))
            return ServerFiles.Answer(request, HttpStatusCode.BadRequest, new JsonObject { ["ok"] = false, ["code"] = "bad_request", ["message"] = "The report could not be read." });
        if (!parts.Any(p => !p.IsFile && p.Name == "description" && Encoding.UTF8.GetString(p.Bytes).Trim().Length > 0))
            return ServerFiles.Answer(request, HttpStatusCode.BadRequest, new JsonObject { ["ok"] = false, ["code"] = "empty_description" });

        var id = DateTime.UtcNow.ToString("yyyyMMdd-HHmmss", System.Globalization.CultureInfo.InvariantCulture) + "-" + Guid.NewGuid().ToString("N").Substring(0, 6);
        var report = Directory.CreateDirectory(Path.Combine(folder, id)).FullName;
        foreach (var (name, isFile, bytes) in parts)
        {
            var file = isFile ? name : name + ".txt";
            var path = Path.Combine(report, file);
            for (var n = 2; File.Exists(path); n++) path = Path.Combine(report, n + "-" + file);
            File.WriteAllBytes(path, bytes);
        }
        return ServerFiles.Answer(request, HttpStatusCode.OK, new JsonObject { ["ok"] = true, ["reportId"] = id });
    }
}
