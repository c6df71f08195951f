using quadaTro.Core.I18n;

namespace quadaTro.Core.State;

/// <summary>A checklist text in several languages, keyed by language code ("en", "de", "zh-CN").</summary>
public sealed class ChecklistText
{
    public ChecklistText(IReadOnlyDictionary<string, string> texts) => Texts = texts;

    public IReadOnlyDictionary<string, string> Texts { get; }

    /// <summary>The text in <paramref name="language"/>, else English, else any; empty when there is none.</summary>
    public string Pick(AppLanguage language)
        => Texts.TryGetValue(AppLanguages.Of(language).Code, out var t) || Texts.TryGetValue("en", out t) ? t
            : Texts.Values.FirstOrDefault() ?? "";
}
