using quadaTro.Core.Auth;

namespace quadaTro.Core.Settings;

/// <summary>The two paid tiers as the pages ask them, read from <see cref="License.Current"/>.</summary>
public static class SubscriptionStatus
{
    /// <summary>Bought for good or licensed: unlocks the pages and sections that are not free.</summary>
    public static bool IsPurchased() => License.Current.IsPurchased;

    /// <summary>A purchase with a running subscription: unlocks the subscription features.</summary>
    public static bool IsActive() => License.Current.HasSubscriptionFeatures;
}
