namespace quadaTro.Functions.Pa;

/// <summary>The announcement language of a country's airlines, as "zh_CN", "en_US" ….</summary>
public static class PaLanguages
{
    /// <summary>
    /// Keys ignore case, and the name is trimmed first, so " japan " gives "ja_JP". Several
    /// countries share a code: Mexico gives "es_ES" and Canada gives "en_US". Codes use an
    /// underscore.
    /// </summary>
    private static readonly Dictionary<string, string> ByCountry = new(StringComparer.OrdinalIgnoreCase)
    {
        ["China"] = "zh_CN", ["Taiwan"] = "zh_TW", ["Hong Kong"] = "zh_HK", ["Macau"] = "zh_HK", ["Japan"] = "ja_JP",
        ["South Korea"] = "ko_KR", ["Korea"] = "ko_KR", ["Germany"] = "de_DE", ["Austria"] = "de_DE", ["Switzerland"] = "de_DE",
        ["France"] = "fr_FR", ["Belgium"] = "fr_FR", ["Spain"] = "es_ES", ["Mexico"] = "es_ES", ["Argentina"] = "es_ES",
        ["Chile"] = "es_ES", ["Colombia"] = "es_ES", ["Peru"] = "es_ES", ["Italy"] = "it_IT", ["Brazil"] = "pt_BR",
        ["Portugal"] = "pt_PT", ["Russia"] = "ru_RU", ["United Arab Emirates"] = "ar_SA", ["Saudi Arabia"] = "ar_SA",
        ["Qatar"] = "ar_SA", ["Egypt"] = "ar_SA", ["Thailand"] = "th_TH", ["Vietnam"] = "vi_VN", ["Indonesia"] = "id_ID",
        ["Malaysia"] = "ms_MY", ["Turkey"] = "tr_TR", ["Netherlands"] = "nl_NL", ["Poland"] = "pl_PL", ["Sweden"] = "sv_SE",
        ["Denmark"] = "da_DK", ["Finland"] = "fi_FI", ["Norway"] = "nb_NO", ["Greece"] = "el_GR", ["Israel"] = "he_IL",
        ["India"] = "hi_IN", ["United States"] = "en_US", ["Canada"] = "en_US", ["United Kingdom"] = "en_GB",
        ["Ireland"] = "en_GB", ["Australia"] = "en_GB", ["New Zealand"] = "en_GB", ["Singapore"] = "en_GB",
    };

    /// <summary>The language for a country name; null for an unknown or missing country.</summary>
    public static string? ForCountry(string? country)
        => country != null && ByCountry.TryGetValue(country.Trim(), out var code) ? code : null;
}
