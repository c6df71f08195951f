// Stand-in for the resource-pack server, which cannot be had. The resource client
// (Core.Data.ResourceDownloads) asks https://{BackendHost}/resources through an HttpClient over this
// handler; the list is empty, so the resource tab lists no packs and nothing downloads.
using System.Net;
using System.Net.Http;
using System.Text;

namespace quadaTro.Backend;

public sealed class ResourceServerStandIn : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
        Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK)
        {
            RequestMessage = request,
            Content = new StringContent("{\"items\":[]}", Encoding.UTF8, "application/json"),
        });
}
