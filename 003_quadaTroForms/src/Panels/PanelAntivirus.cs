using System;
using System.Collections.Generic;
using System.Management;
using System.Threading.Tasks;
using Serilog;

namespace quadaTro.Forms.Panels;

/// <summary>
/// Lists the third-party antivirus products that the Windows Security Center reports as active. The WMI query runs
/// once and its result is reused.
/// </summary>
internal static class PanelAntivirus
{
    private static Task<IReadOnlyList<string>>? probe;

    /// <summary>
    /// The first call starts the probe and every later call shares the same task, including its
    /// result when nothing was found.
    /// </summary>
    public static Task<IReadOnlyList<string>> ThirdPartyAsync() => probe ??= Task.Run(Probe);

    private static IReadOnlyList<string> Probe()
    {
        var found = new List<string>();
        try
        {
            using var searcher = new ManagementObjectSearcher(@"root\SecurityCenter2", "SELECT displayName, productState FROM AntiVirusProduct");
            using var products = searcher.Get();
            foreach (ManagementObject product in products)
            {
                using (product)
                {
                    var name = (product["displayName"] as string ?? "").Trim();
                    // Names are de-duplicated because the Security Center can list one product
                    // more than once.
                    if (name.Length == 0 || IsBuiltIn(name) || found.Contains(name)) continue;
                    // Bits 12 to 15 of productState hold the product's state; only entries whose
                    // field is 1 are counted, and an entry without productState is kept.
                    if (product["productState"] is { } state && ((Convert.ToInt64(state) >> 12) & 0xF) != 0x1) continue;
                    found.Add(name);
                }
            }
        }
        catch (Exception ex)
        {
            // Any WMI failure leaves the list as built so far, so callers get an empty or partial
            // list instead of an exception.
            Log.Debug(ex, "Antivirus probe via security center failed");
        }

        return found;
    }

    /// <summary>Windows Defender itself is not the thing to warn about.</summary>
    private static bool IsBuiltIn(string name) =>
        name.IndexOf("Defender", StringComparison.OrdinalIgnoreCase) >= 0 &&
        (name.IndexOf("Windows", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("Microsoft", StringComparison.OrdinalIgnoreCase) >= 0);
}
