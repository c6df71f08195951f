// Stand-in for the logbook cloud backup server, which cannot be had. The history cloud client
// (Functions.History.HistoryCloud) posts to https://{BackendHost}/history/{action} through an
// HttpClient over this handler; every request (status, backup, restore, deleteAll) is answered
// 503 Service Unavailable with no body, so the client reports the cloud as unreachable.
using System.Net;
using System.Net.Http;

namespace quadaTro.Backend;

public sealed class HistoryCloudServerStandIn : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
        Task.FromResult(new HttpResponseMessage(HttpStatusCode.ServiceUnavailable) { RequestMessage = request });
}
