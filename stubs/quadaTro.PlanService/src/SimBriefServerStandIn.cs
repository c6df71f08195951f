// Stand-in for the SimBrief service (plan fetch by username), which cannot be had. The plan
// client (Functions.Plan.PlanFunctions) asks https://{SimbriefHost}/api/xml.fetcher.php through
// an HttpClient over this handler; it knows no users, so every fetch is answered 400 with an
// unknown-user error, as for a pilot who has no plan there.
using System.Net;
using System.Net.Http;
using System.Text;

namespace quadaTro.PlanService;

public sealed class SimBriefServerStandIn : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
        Task.FromResult(new HttpResponseMessage(HttpStatusCode.BadRequest)
        {
            RequestMessage = request,
            Content = new StringContent("{\"fetch\":{\"status\":\"Error: Unknown UserID\"}}", Encoding.UTF8, "application/json"),
        });
}
