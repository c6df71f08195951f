using System.Reflection;
using quadaTro.Core.Auth;
using quadaTro.Core.Settings;

namespace quadaTro.Core.Update;

/// <summary>A newer release update.exe found.</summary>
public sealed class UpdateOffer
{
    public string Version { get; set; } = "";
    public string? Notes { get; set; }
    /// <summary>Declining exits the app.</summary>
    public bool Required { get; set; }
    /// <summary>Applied from the Cloudflare feed only (free users).</summary>
    public bool CloudflareOnly { get; set; }
}

/// <summary>
/// The version and update rules the settings page shows. The check itself runs update.exe in the
/// app; <c>Main</c> hands it over through <see cref="CheckAsync"/>, <see cref="Ask"/> and <see cref="Start"/>.
/// </summary>
public static class AppUpdater
{
    public static string CurrentVersion => (Assembly.GetEntryAssembly() ?? typeof(AppUpdater).Assembly).GetName().Version!.ToString(3);

    /// <summary>Checks now; null when no updater is wired up. The task's null result means up to date.</summary>
    public static Func<Task<UpdateOffer?>>? CheckAsync { get; set; }

    /// <summary>Asks the user; true to update.</summary>
    public static Func<UpdateOffer, bool>? Ask { get; set; }

    /// <summary>Starts update.exe; true once it runs and the app should exit.</summary>
    public static Func<UpdateOffer, bool>? Start { get; set; }

    /// <summary>Free users update from Cloudflare only: no credentials in the settings, or a licence known to be unpaid.</summary>
    public static bool IsFreeUser(UserSettings settings, LicenseInfo? license) =>
        string.IsNullOrWhiteSpace(settings.ActivationEmail) || string.IsNullOrWhiteSpace(settings.ActivationCode) || IsDefinitelyFree(license);

    /// <summary>True only for a final answer without a purchase; no answer, checking or unreachable is not known.</summary>
    public static bool IsDefinitelyFree(LicenseInfo? license) =>
        license is { IsPurchased: false, Problem: not (LicenseProblem.Checking or LicenseProblem.BackendUnreachable) };
}
