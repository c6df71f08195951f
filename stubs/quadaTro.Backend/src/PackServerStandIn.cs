// Stand-in for the content pack server, which cannot be had. The pack client
// (Functions.Apron.Packs.ContentPacksService) asks https://{BackendHost}/packs/{pack}.zip through an
// HttpClient over this handler; it answers with the file of that name placed in its folder (a zip
// with the package's manifest.json at its top, as the client unpacks it into the Community folder),
// and 404 when none is placed, so the pack shows as failed.
using System.IO;
using System.Net;
using System.Net.Http;

namespace quadaTro.Backend;

public sealed class PackServerStandIn(string folder) : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var path = request.RequestUri?.AbsolutePath ?? "";
        var file = Path.Combine(folder, Path.GetFileName(path));
        return Task.FromResult(path.StartsWith("/packs/", StringComparison.Ordinal) && File.Exists(file)
            ? new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = request, Content = new StreamContent(File.OpenRead(file)) }
            : new HttpResponseMessage(HttpStatusCode.NotFound) { RequestMessage = request });
    }
}
