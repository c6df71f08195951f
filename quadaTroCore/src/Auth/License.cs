namespace quadaTro.Core.Auth;

/// <summary>
/// The licence the program runs under. Only the licence service sets it (and a test, behind the
/// check); <see cref="Changed"/> announces every new state, possibly off the UI thread.
/// </summary>
public static class License
{
    private static LicenseInfo current = new() { Problem = LicenseProblem.Checking };

    public static LicenseInfo Current => current;

    public static event Action<LicenseInfo>? Changed;

    internal static void Set(LicenseInfo info)
    {
        current = info;
        Changed?.Invoke(info);
    }
}

/// <summary>Add-ons bought on top of the licence ("pax", "weather").</summary>
public static class Dlc
{
    public static bool Owns(string key) => License.Current.Dlcs.Contains(key, StringComparer.OrdinalIgnoreCase);
}
