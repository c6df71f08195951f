// Stand-in for the program's own back end where it serves flight data, which cannot be had:
// MyBrief (/mybrief/…), METAR (/metar/…), online charts (/charts/…), airport boards (/board/…)
// and live traffic (/live/…). It holds nothing, so every request is answered 404 Not Found.
using System.Net;
using System.Net.Http;
using System.Text;

namespace quadaTro.Backend;

public sealed class FlightDataServerStandIn : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
        Task.FromResult(new HttpResponseMessage(HttpStatusCode.NotFound)
        {
            RequestMessage = request,
            Content = new StringContent("{\"ok\":false,\"reason\":\"not_found\"}", Encoding.UTF8, "application/json"),
        });
}
