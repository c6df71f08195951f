using quadaTro.Core.I18n;
using Xunit;

namespace quadaTro.Tests.Core;

/// <summary>The language is process-wide: switching it must not reach tests drawing text meanwhile.</summary>
[CollectionDefinition("Tr", DisableParallelization = true)]
public class TrCollection { }

[Collection("Tr")]
public class TrTests
{
    /// <summary>
    /// This loads the test.* texts in this assembly before each test.
    /// </summary>
    public TrTests() => Tr.Register(typeof(TrTests).Assembly);

    [Theory]
    [InlineData(AppLanguage.English, "test.both", "English both")]
    [InlineData(AppLanguage.ChineseSimplified, "test.both", "中文")]
    [InlineData(AppLanguage.Japanese, "test.both", "English both")]
    [InlineData(AppLanguage.ChineseSimplified, "test.greeting", "Hello")]
    [InlineData(AppLanguage.English, "test.nowhere", "test.nowhere")]
    public void Lookup_falls_back_to_English_then_to_the_key(AppLanguage lang, string key, string expected)
    {
        // Japanese has no text for test.both, so English is used. Chinese has none for
        // test.greeting. An unknown key comes back as itself.
        Assert.Equal(expected, Tr.T(key, lang));
    }

    [Fact]
    public void F_fills_named_values_and_keeps_unknown_placeholders()
    {
        // Values are matched by name, not order. A placeholder that gets no value stays as
        // written.
        Assert.Equal("Flight CA981 at 35,000 ft, {missing}",
            Tr.F("test.fill", ("alt", 35000), ("flight", "CA981")));
        Assert.True(Tr.Has("test.fill"));
        Assert.False(Tr.Has("test.nowhere"));
    }

    [Fact]
    public void Switching_language_raises_LanguageChanged()
    {
        var raised = 0;
        EventHandler handler = (_, _) => raised++;
        Tr.LanguageChanged += handler;
        try
        {
            Tr.Language = AppLanguage.ChineseSimplified;
            Assert.Equal("中文", Tr.T("test.both"));
            Assert.Equal("zh-CN", Tr.Culture.Name);
            Tr.Language = AppLanguage.English;
            // Each of the two switches raises the event once.
            Assert.Equal(2, raised);
        }
        finally { Tr.LanguageChanged -= handler; Tr.Language = AppLanguage.English; }
    }
}
