using quadaTro.Core.I18n;

namespace quadaTro.Core.Settings;

/// <summary>The voice languages crew voices speak (the voices of <see cref="AppLanguages"/>).</summary>
public static class VoiceLanguages
{
    public static IReadOnlyList<string> Codes { get; } = AppLanguages.All.Select(l => l.Voice).Distinct().ToList();

    /// <summary>The language's name in the current UI language (<c>voiceLanguage.{code}</c>).</summary>
    public static string DisplayName(string? code) => string.IsNullOrEmpty(code) ? "" : Tr.T("voiceLanguage." + code);
}
