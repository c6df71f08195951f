namespace quadaTro.Core.Auth;

/// <summary>Talks to the licence server; every answer that changes the licence goes to <see cref="License"/>.</summary>
public interface ILicenseService
{
    /// <summary>Verifies the email and code in the settings and publishes the result.</summary>
    Task<LicenseInfo> VerifyAsync();

    /// <summary>Turns a redeem code into an activation code (<see cref="LicenseInfo.LicenseKey"/>).</summary>
    Task<LicenseInfo> RedeemAsync(string email, string code, string invite);

    /// <summary>Adds a subscription code to the licence.</summary>
    Task<LicenseInfo> SubscribeAsync(string code);

    /// <summary>Frees the licence from this device; <see cref="LicenseInfo.Released"/> tells whether it was.</summary>
    Task<LicenseInfo> LogoutAsync();

    /// <summary>Returns the concurrent-device seat on exit, waiting at most <paramref name="timeoutMs"/>.</summary>
    void ReleaseOnExit(int timeoutMs);
}
