// Small working replacement for the SimBrief service (plan fetch by username), which cannot be
// had. The plan client (Functions.Plan.PlanFunctions) asks
// https://{SimbriefHost}/api/xml.fetcher.php?json=1&username=NAME through an HttpClient over this
// handler. It keeps each pilot's latest plan as a file in its folder, NAME.json, holding the OFP
// as SimBrief's fetcher gives it in JSON (for example saved from SimBrief's site), and answers the
// fetch with that file; a username with no file gets SimBrief's unknown-user answer.
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace quadaTro.PlanService;

public sealed class SimBriefServerStandIn(string folder) : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var user = "";
        foreach (var pair in (request.RequestUri?.Query ?? "").TrimStart('?').Split('&'))
            if (pair.StartsWith("username=", StringComparison.Ordinal)) user = Uri.UnescapeDataString(pair.Substring(9));
        // A name that is not a plain file name (a path, "..") names no pilot's file.
        var file = user.Length > 0 && user.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && user.Trim('.').Length > 0
            ? Path.Combine(folder, user + ".json") : null;
        return Task.FromResult(file != null && File.Exists(file)
            ? new HttpResponseMessage(HttpStatusCode.OK)
            {
                RequestMessage = request,
                Content = new StringContent(File.ReadAllText(file), Encoding.UTF8, "application/json"),
            }
            : new HttpResponseMessage(HttpStatusCode.BadRequest)
            {
                RequestMessage = request,
                Content = new StringContent("{\"fetch\":{\"status\":\"Error: Unknown UserID\"}}", Encoding.UTF8, "application/json"),
            });
    }
}
