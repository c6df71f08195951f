namespace quadaTro.Core.I18n;

/// <summary>UI languages, in the order of <see cref="AppLanguages.All"/> (the settings store the index).</summary>
public enum AppLanguage
{
    English,
    ChineseSimplified,
    TraditionalChinese,
    Japanese,
    Korean,
    German,
    French,
    Spanish,
    Russian,
    Chinese = ChineseSimplified,
    ZhCn = ChineseSimplified,
}

/// <summary>A UI language: its culture code, the voice language code it speaks in and its own name.</summary>
public sealed record AppLanguageInfo(AppLanguage Language, string Code, string Voice, string NativeName);

/// <summary>The UI languages in selector order.</summary>
public static class AppLanguages
{
    public static readonly List<AppLanguageInfo> All =
    [
        new(AppLanguage.English, "en", "en-US", "English"),
        new(AppLanguage.ChineseSimplified, "zh-CN", "zh-CN", "简体中文"),
        new(AppLanguage.TraditionalChinese, "zh-TW", "zh-TW", "繁體中文"),
        new(AppLanguage.Japanese, "ja", "ja-JP", "日本語"),
        new(AppLanguage.Korean, "ko", "ko-KR", "한국어"),
        new(AppLanguage.German, "de", "de-DE", "Deutsch"),
        new(AppLanguage.French, "fr", "fr-FR", "Français"),
        new(AppLanguage.Spanish, "es", "es-ES", "Español"),
        new(AppLanguage.Russian, "ru", "ru-RU", "Русский"),
    ];

    public static AppLanguageInfo Of(AppLanguage language) => All[(int)language < All.Count ? (int)language : 0];

    public static string VoiceOf(AppLanguage language) => Of(language).Voice;
}
