using System;
using System.Linq;
using quadaTro.Core.Auth;
using quadaTro.Forms.Pages.Settings;
using Xunit;
using static quadaTro.Tests.Elements;

namespace quadaTro.Tests.Settings;

/// <summary>Which settings sections open under which licence: DLC decides first, then a subscription lock, then Free or a purchase.</summary>
[Collection("License")]
public sealed class SectionGateTests : IDisposable
{
    public void Dispose() => License.Set(new LicenseInfo { Problem = LicenseProblem.Checking });

    private static bool Locked(string key)
    {
        var section = Section(key);
        // The first child is the section's body; a locked section hides it behind its lock notice.
        return !section.Children[0].Visible;
    }

    public static TheoryData<string, LicenseInfo, bool, bool, bool, bool> Licences => new()
    {
        // licence,                                                          general, firstofficer (purchase), raas (subscription), weather (DLC)
        { "none", new LicenseInfo(), false, true, true, true },
        { "purchased", new LicenseInfo { Kind = LicenseKind.Permanent }, false, false, true, true },
        { "subscribed", new LicenseInfo { Kind = LicenseKind.Licensed, SubscriptionActive = true }, false, false, false, true },
        { "weather only", new LicenseInfo { Dlcs = new[] { "weather" } }, false, true, true, false },
    };

    [Theory]
    [MemberData(nameof(Licences))]
    public void Sections_lock_by_dlc_then_subscription_then_purchase(string name, LicenseInfo licence, bool general, bool firstOfficer, bool raas, bool weather)
    {
        License.Set(licence);
        Assert.Equal((name, general, firstOfficer, raas, weather), (name, Locked("general"), Locked("firstofficer"), Locked("raas"), Locked("weather")));
    }

    [Fact]
    public void A_licence_change_unlocks_an_open_section()
    {
        License.Set(new LicenseInfo());
        var section = Section("raas");
        Assert.False(section.Children[0].Visible);
        License.Set(new LicenseInfo { Kind = LicenseKind.Licensed, SubscriptionActive = true });
        Assert.True(section.Children[0].Visible);
    }

    [Theory]
    [InlineData("weather", null, true)]     // listed with the lock that explains it
    [InlineData("pax", null, false)]        // no lock to explain: hidden
    [InlineData("pax", "pax", true)]
    public void A_dlc_tab_is_listed_with_its_add_on_or_a_lock_that_explains_it(string key, string dlc, bool listed)
    {
        License.Set(new LicenseInfo { Dlcs = dlc == null ? new string[0] : new[] { dlc } });
        Assert.Equal(listed, SettingsSection.All.Single(s => s.Attribute.Key == key).Attribute.IsVisible);
    }
}
