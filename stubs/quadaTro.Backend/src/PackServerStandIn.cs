// Stand-in for the content pack server, which cannot be had. The pack client
// (Functions.Apron.Packs.ContentPacksService) asks https://{BackendHost}/packs/{pack}.zip through an
// HttpClient over this handler; there is no pack here, so every request answers 404 and the pack
// shows as failed.
using System.Net;
using System.Net.Http;

namespace quadaTro.Backend;

public sealed class PackServerStandIn : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
        Task.FromResult(new HttpResponseMessage(HttpStatusCode.NotFound) { RequestMessage = request });
}
