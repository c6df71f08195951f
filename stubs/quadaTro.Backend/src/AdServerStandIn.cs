// Stand-in for the ad server, which cannot be had. The ad client (Core.Ads.AdService) asks
// https://{BackendHost}/ads through an HttpClient over this handler; the answer is a blank creative
// with no web page and no link, so the start splash and the corner widget show their blank
// placeholder and run their wait and close as written.
using System.Net;
using System.Net.Http;
using System.Text;

namespace quadaTro.Backend;

public sealed class AdServerStandIn : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
        Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK)
        {
            RequestMessage = request,
            Content = new StringContent("{\"click\":\"\",\"pages\":[],\"corner\":[]}", Encoding.UTF8, "application/json"),
        });
}
