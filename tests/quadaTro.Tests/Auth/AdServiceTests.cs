using System;
using System.Net.Http;
using System.Threading.Tasks;
using quadaTro.Backend;
using quadaTro.Core.Ads;
using quadaTro.Core.Auth;
using quadaTro.Core.State;
using Xunit;

namespace quadaTro.Tests.Auth;

[Collection("License")]
public sealed class AdServiceTests : IDisposable
{
    private readonly SettingsStore store = new(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "quadaTro-ads-" + Guid.NewGuid().ToString("N"), "settings.json"));

    public void Dispose() => License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });

    [Fact]
    public async Task An_unpaid_licence_gets_the_blank_placeholder_creative()
    {
        License.Set(new LicenseInfo { Problem = LicenseProblem.Refused });
        var ads = new AdService(store, new HttpClient(new AdServerStandIn()));

        var ad = await ads.NextAsync();

        Assert.NotNull(ad);
        Assert.Empty(ad.Pages);
        Assert.Empty(ad.CornerPages);
        Assert.Equal("", ad.ImagePath);
        Assert.False(ads.OpenLink(ad));
    }

    [Fact]
    public async Task No_ad_for_a_purchased_licence_or_without_an_answer()
    {
        License.Set(new LicenseInfo { Problem = LicenseProblem.Refused });
        Assert.Null(await new AdService(store, new HttpClient(new DropFirst(new AdServerStandIn()))).NextAsync());

        License.Set(new LicenseInfo { Kind = LicenseKind.Permanent });
        Assert.Null(await new AdService(store, new HttpClient(new AdServerStandIn())).NextAsync());
    }
}
