/*
 * Holds fixed values for the settings pages: subscription and simulator-connection flags, license
 * and version strings, a network address and port, and an aircraft name.
 */
using quadaTro.Controls;
using quadaTro.Core.Auth;
using quadaTro.Core.State;

namespace quadaTro.Forms.Pages.Settings;

internal static class SampleData
{
    /// <summary>
    /// Unlike const fields, static readonly fields are read at run time rather than copied into
    /// calling code when it is compiled.
    /// </summary>
    public static readonly bool Subscribed = true;
    public static readonly bool SimConnected = false;

    public const string SubscriptionExpiresAt = "2027-03-18";
    public static readonly string LicenseType = "permanent";
    public const string AppVersion = "2.0.0";
    public const string ServerVersion = "0.0.32";
    public static readonly int DirectXVersion = 12;
    public const string LanAddress = "192.168.1.23";
    public const int WebAccessPort = 5173;
    public const string CurrentAircraft = "Fenix A320 CEO";
}
