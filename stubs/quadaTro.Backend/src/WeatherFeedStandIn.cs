// Stand-in for the weather feed, which cannot be had. The feed client
// (Functions.Weather.Strata.Frame.StrataFeed) asks https://{BackendHost}/strata through an
// HttpClient over this handler; no frame is available, so the weather module injects nothing and
// reports "no-data".
using System.Net;
using System.Net.Http;

namespace quadaTro.Backend;

public sealed class WeatherFeedStandIn : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
        Task.FromResult(new HttpResponseMessage(HttpStatusCode.ServiceUnavailable) { RequestMessage = request });
}
