// Stand-in for the career cloud backup server, which cannot be had. The career cloud client
// (Core.State.CareerCloud) posts to https://{BackendHost}/career/{action} through an HttpClient over
// this handler; every request (list, backup, restore, delete, deleteAll) is answered 503 Service
// Unavailable with no body, so the client reports the cloud as unreachable.
using System.Net;
using System.Net.Http;

namespace quadaTro.Backend;

public sealed class CareerCloudServerStandIn : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
        Task.FromResult(new HttpResponseMessage(HttpStatusCode.ServiceUnavailable) { RequestMessage = request });
}
