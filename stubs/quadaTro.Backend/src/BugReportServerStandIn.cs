// Stand-in for the bug-report server, which cannot be had. The report client
// (Functions.Diagnostics.BugReportService) posts to https://{BackendHost}/bugreport through an
// HttpClient over this handler; every report is answered "unavailable", so nothing is filed and the
// settings page shows the program's own failure message.
using System.Net;
using System.Net.Http;
using System.Text;

namespace quadaTro.Backend;

public sealed class BugReportServerStandIn : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
        Task.FromResult(new HttpResponseMessage(HttpStatusCode.ServiceUnavailable)
        {
            RequestMessage = request,
            Content = new StringContent("{\"ok\":false,\"code\":\"unavailable\"}", Encoding.UTF8, "application/json"),
        });
}
