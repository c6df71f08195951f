using System.Text.RegularExpressions;

namespace quadaTro.Core.Sim;

/// <summary>Where the simulator keeps the user's files and its add-on packages.</summary>
public static class SimCommunityFolder
{
    /// <summary>Where MSFS 2024 and 2020 (Store and Steam) keep the user's files (UserCfg.opt, exe.xml), newest first.</summary>
    public static IReadOnlyList<string> UserFolders()
    {
        var local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        var roaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        return
        [
            Path.Combine(local, "Packages", "Microsoft.Limitless_8wekyb3d8bbwe", "LocalCache"),
            Path.Combine(roaming, "Microsoft Flight Simulator 2024"),
            Path.Combine(local, "Packages", "Microsoft.FlightSimulator_8wekyb3d8bbwe", "LocalCache"),
            Path.Combine(roaming, "Microsoft Flight Simulator"),
        ];
    }

    /// <summary>The Community folder named by the simulator's UserCfg.opt (InstalledPackagesPath); null when no simulator is installed.</summary>
    public static string? Find()
    {
        foreach (var cfg in UserFolders().Select(f => Path.Combine(f, "UserCfg.opt")))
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
