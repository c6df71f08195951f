namespace quadaTro.Core.Gsx;

public enum GsxSettingApplyResult
{
    Applied,
    NoChange,
    /// <summary>GSX's settings file is not there or cannot be written.</summary>
    NotInstalled,
    Failed,
}

/// <summary>A value ground comms wants in GSX's settings: where it sits in the INI file, and its name on GSX's link.</summary>
public sealed class GsxRecommendedSetting
{
    public static readonly GsxRecommendedSetting UiVerbosity = new("ui", "verbosity", "0", "uiVerbosity", "UI verbosity: silent");
    public static readonly GsxRecommendedSetting GoodEngineStartOn = new("pushback", "wait_engine_start", "1", "goodEngineStart", "Wait for engine start: on");
    public static readonly GsxRecommendedSetting GoodEngineStartOff = new("pushback", "wait_engine_start", "0", "goodEngineStart", "Wait for engine start: off");
    public static readonly GsxRecommendedSetting PushbackOnBoardingOff = new("pushback", "request_on_boarding", "0", "pushbackOnBoarding", "Pushback with boarding: off");
    public static readonly GsxRecommendedSetting CommsVolumeOff = new("audio", "comms_volume", "0", "commsVolume", "Ground crew voice volume: 0");

    private GsxRecommendedSetting(string section, string key, string expected, string wsKey, string text)
    {
        IniSection = section;
        IniKey = key;
        IniExpected = expected;
        WsKey = wsKey;
        IniText = text;
    }

    public string IniSection { get; }
    public string IniKey { get; }
    public string IniExpected { get; }
    public string WsKey { get; }
    public string IniText { get; }
}
