// Stand-in for the licence server, which cannot be had. The licence client (Core.Auth.LicenseService)
// posts to https://{BackendHost}/license/{action} through an HttpClient over this handler; every
// request (verify, redeem, subscribe, logout, release) is refused, so nothing is purchased,
// subscribed or owned.
using System.Net;
using System.Net.Http;
using System.Text;

namespace quadaTro.Backend;

public sealed class LicenseServerStandIn : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
        Task.FromResult(new HttpResponseMessage(HttpStatusCode.Forbidden)
        {
            RequestMessage = request,
            Content = new StringContent("{\"ok\":false,\"reason\":\"refused\"}", Encoding.UTF8, "application/json"),
        });
}
