namespace quadaTro.Core.Auth;

/// <summary>What the licence is: none, a subscription licence (or its trial), or bought for good.</summary>
public enum LicenseKind
{
    Unlicensed,
    Licensed,
    Permanent,
}

/// <summary>Why a licence is not (yet) in force; <see cref="None"/> when nothing stands in the way.</summary>
public enum LicenseProblem
{
    None,
    /// <summary>No answer yet: the first verification is still running.</summary>
    Checking,
    /// <summary>The settings hold no email or no code.</summary>
    NoCredentials,
    /// <summary>The licence server could not be reached; not a final answer, verification is tried again.</summary>
    BackendUnreachable,
    /// <summary>The licence server refused the email and code.</summary>
    Refused,
    /// <summary>The server gave another answer; its <see cref="LicenseInfo.Message"/> says why.</summary>
    Unverifiable,
    /// <summary>A PA voice could not be granted to the licence.</summary>
    VoiceGrantFailed,
}

/// <summary>One licence state as the licence server answered it (see <see cref="License.Current"/>).</summary>
public sealed record LicenseInfo
{
    public LicenseKind Kind { get; init; }
    public LicenseProblem Problem { get; init; }
    public bool IsTrial { get; init; }
    /// <summary>The server's own words, shown when the answer is <see cref="LicenseProblem.Unverifiable"/>.</summary>
    public string? Message { get; init; }
    /// <summary>Kept from an earlier answer rather than verified just now.</summary>
    public bool FromCache { get; init; }
    /// <summary>The activation code a redeem produced.</summary>
    public string? LicenseKey { get; init; }
    public bool InviteAttempted { get; init; }
    public bool InviteOk { get; init; }
    public string? InviteReason { get; init; }
    public bool SubscriptionActive { get; init; }
    public string SubscriptionExpiresDate { get; init; } = "";
    public string SubscriptionDaysLeft { get; init; } = "";
    public bool MyBriefActive { get; init; }
    public IReadOnlyList<string> Dlcs { get; init; } = [];
    public IReadOnlyList<string> Voices { get; init; } = [];
    /// <summary>A logout freed the licence from this device.</summary>
    public bool Released { get; init; }

    /// <summary>Bought for good or licensed, trial included.</summary>
    public bool IsPurchased => Kind != LicenseKind.Unlicensed;

    /// <summary>A purchase with a running subscription.</summary>
    public bool HasSubscriptionFeatures => IsPurchased && SubscriptionActive;

    public bool OwnsVoice(string language) => Voices.Contains(language, StringComparer.OrdinalIgnoreCase);
}
