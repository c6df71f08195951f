namespace quadaTro.Core.Gsx;

/// <summary>The GSX add-on's settings file: checking and setting the values ground comms relies on.</summary>
public interface IGsxInstallation
{
    bool IsSettingCorrect(string section, string key, string expected);

    /// <summary>Writes a recommended value into GSX's settings file.</summary>
    Task<GsxSettingApplyResult> ApplyRecommendedAsync(GsxRecommendedSetting setting);
}
