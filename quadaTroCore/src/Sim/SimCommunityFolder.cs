using System.Text.RegularExpressions;

namespace quadaTro.Core.Sim;

/// <summary>Where the simulator keeps its add-on packages.</summary>
public static class SimCommunityFolder
{
    /// <summary>The Community folder named by the simulator's UserCfg.opt (InstalledPackagesPath); null when no simulator is installed.</summary>
    public static string? Find()
    {
        var local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        var roaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        foreach (var cfg in new[]
                 {
                     Path.Combine(local, "Packages", "Microsoft.Limitless_8wekyb3d8bbwe", "LocalCache", "UserCfg.opt"),
                     Path.Combine(roaming, "Microsoft Flight Simulator 2024", "UserCfg.opt"),
                     Path.Combine(local, "Packages", "Microsoft.FlightSimulator_8wekyb3d8bbwe", "LocalCache", "UserCfg.opt"),
                     Path.Combine(roaming, "Microsoft Flight Simulator", "UserCfg.opt"),
                 })
        {
            try
            {
                if (!File.Exists(cfg)) continue;
                var line = File.ReadLines(cfg).FirstOrDefault(l => l.TrimStart().StartsWith("InstalledPackagesPath", StringComparison.Ordinal));
                var m = line is null ? null : Regex.Match(line, "\"([^\"]+)\"");
                if (m is { Success: true } && Directory.Exists(Path.Combine(m.Groups[1].Value, "Community")))
                    return Path.Combine(m.Groups[1].Value, "Community");
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException) { }
        }
        return null;
    }
}
