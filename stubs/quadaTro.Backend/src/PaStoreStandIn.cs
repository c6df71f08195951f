// Stand-in for the official PA store server, which cannot be had. The store client
// (Core.Pa.OfficialPaService) posts to https://{BackendHost}/pa/{action} through an HttpClient over
// this handler. The store answers as for an account that bought nothing: no vouchers, no packs, no
// free items, no referral code; redeeming, downloading, wish lists and uploads are refused.
using System.Net;
using System.Net.Http;
using System.Text;

namespace quadaTro.Backend;

public sealed class PaStoreStandIn : HttpMessageHandler
{
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var action = request.RequestUri?.AbsolutePath.Split('/').LastOrDefault() ?? "";
        var (status, body) = action switch
        {
            "catalog" => (HttpStatusCode.OK, "{\"ok\":true,\"vouchers\":0,\"items\":[],\"free\":[]}"),
            "invite" => (HttpStatusCode.OK, "{\"ok\":false,\"reason\":\"unavailable\"}"),
            "redeem" or "redeem-voice" => (HttpStatusCode.OK, "{\"ok\":false,\"reason\":\"no_voucher\"}"),
            "wishlist" => (HttpStatusCode.OK, "{\"ok\":false,\"code\":\"unavailable\"}"),
            _ => (HttpStatusCode.PaymentRequired, "{\"ok\":false,\"reason\":\"not_owned\"}"),
        };
        return Task.FromResult(new HttpResponseMessage(status) { RequestMessage = request, Content = new StringContent(body, Encoding.UTF8, "application/json") });
    }
}
