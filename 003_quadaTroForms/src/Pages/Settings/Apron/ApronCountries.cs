/*
 * Maps an airport code to a two-letter country code, and turns that country code into a display
 * label. Of normalizes the input and tries three rules in order: a whole-code match in Exact, then
 * a two-letter prefix match in Prefix, then a fallback for four-letter codes that start with K.
 * Both tables use ordinal, case-sensitive keys, so Of's upper-casing is what lets lower-case input
 * match. Name takes a code, typically from Of, and asks .NET's RegionInfo for the English country
 * name, falling back to the bare code. An empty string means unknown and passes through Name
 * unchanged.
 */
using System;
using System.Collections.Generic;

namespace quadaTro.Forms.Pages.Settings.Apron;

// ICAO code to ISO 3166 country code, for the picker's header.
//
// A handful of airports sit in a country their prefix does not name, so those are
// looked up whole first. Otherwise the first two letters decide.
static class ApronCountries
{
    /// "" when no country is known for the code.
    public static string Of(string icao)
    {
        // Null is treated as empty, and surrounding spaces and case are dropped. For example, "
        // lszh " becomes "LSZH", misses Exact, and finds "CH" under prefix "LS". An empty or
        // one-letter id misses both tables and is not four letters long, so it returns "". "K0XY"
        // misses both tables and reaches the fallback, which returns "US".
        var id = (icao ?? "").Trim().ToUpperInvariant();

        // Airports whose country differs from their prefix's.
        if (Exact.TryGetValue(id, out var agreed)) return agreed;

        // Otherwise the two-letter prefix decides.
        if (id.Length >= 2 && Prefix.TryGetValue(id.Substring(0, 2), out var c)) return c;

        // Any other four-letter K code is a United States airport.
        return id.Length == 4 && id[0] == 'K' ? "US" : "";
    }

    /// "CH · Switzerland", or the code alone when .NET does not know the region.
    public static string Name(string code)
    {
        // Gives "" for "" or null, so an unknown result from Of stays empty instead of reaching
        // RegionInfo.
        if (string.IsNullOrEmpty(code)) return "";

        try
        {
            // RegionInfo accepts a two-letter region code, and EnglishName supplies the name after
            // the middle-dot separator.
            return code + " · " + new System.Globalization.RegionInfo(code).EnglishName;
        }
        catch (ArgumentException)
        {
            // RegionInfo throws ArgumentException for a name it does not recognise, so the code is
            // shown alone rather than failing the header.
            return code;
        }
    }

    /// <summary>
    /// Keys are two upper-case letters and values are two-letter country codes. With indexer
    /// initializers a repeated key would not throw; the later value would simply replace the
    /// earlier one.
    /// </summary>
    static readonly Dictionary<string, string> Prefix = new(StringComparer.Ordinal)
    {
        ["KH"] = "US", ["KU"] = "US", ["PP"] = "US", ["PA"] = "US", ["KT"] = "US", ["PO"] = "US", ["KN"] = "US", ["HC"] = "SO",
        ["AA"] = "AQ", ["OE"] = "SA", ["OM"] = "AE", ["HJ"] = "SS", ["OA"] = "AF", ["TA"] = "AG", ["AG"] = "SB", ["UD"] = "AM",
        ["FM"] = "MG", ["AN"] = "NR", ["YA"] = "AU", ["FN"] = "AO", ["EN"] = "NO", ["AQ"] = "AQ", ["SA"] = "AR", ["AT"] = "PG",
        ["YM"] = "AU", ["YP"] = "AU", ["YW"] = "AU", ["YN"] = "AU", ["YL"] = "AU", ["YS"] = "AU", ["YH"] = "AU", ["YF"] = "AU",
        ["YG"] = "AU", ["YB"] = "AU", ["YO"] = "AU", ["YR"] = "AU", ["YE"] = "AU", ["YD"] = "AU", ["YK"] = "AU", ["YC"] = "AU",
        ["YJ"] = "AU", ["ZB"] = "CN", ["WA"] = "ID", ["AY"] = "PG", ["UB"] = "AZ", ["KA"] = "US", ["LQ"] = "BA", ["EB"] = "BE",
        ["DF"] = "BF", ["LB"] = "BG", ["BG"] = "GL", ["BI"] = "IS", ["BK"] = "XK", ["HK"] = "KE", ["SL"] = "BO", ["SJ"] = "BR",
        ["SD"] = "BR", ["SW"] = "BR", ["SI"] = "BR", ["SN"] = "BR", ["SS"] = "BR", ["SB"] = "BR", ["ST"] = "BR", ["MY"] = "BS",
        ["VT"] = "TH", ["FB"] = "BW", ["UM"] = "BY", ["MZ"] = "BZ", ["CY"] = "CA", ["CB"] = "CA", ["FZ"] = "CD", ["LS"] = "CH",
        ["KC"] = "US", ["SC"] = "CL", ["ZG"] = "CN", ["ZU"] = "CN", ["ZS"] = "CN", ["ZL"] = "CN", ["ZW"] = "CN", ["ZZ"] = "CN",
        ["ZY"] = "CN", ["ZP"] = "CN", ["SQ"] = "CO", ["SK"] = "CO", ["MR"] = "CR", ["CR"] = "CA", ["MU"] = "CU", ["CW"] = "CA",
        ["LC"] = "CY", ["LK"] = "CZ", ["CZ"] = "CA", ["MP"] = "PA", ["KI"] = "US", ["DA"] = "DZ", ["DB"] = "BJ", ["ED"] = "DE",
        ["DG"] = "GH", ["DI"] = "CI", ["EK"] = "DK", ["UH"] = "RU", ["DM"] = "NG", ["DN"] = "NG", ["UE"] = "RU", ["DR"] = "NE",
        ["KD"] = "US", ["DT"] = "TN", ["DX"] = "TG", ["SE"] = "EC", ["EE"] = "EE", ["HE"] = "EG", ["EF"] = "FI", ["EG"] = "GB",
        ["EH"] = "NL", ["EI"] = "IE", ["EL"] = "LU", ["EP"] = "PL", ["HH"] = "ER", ["LE"] = "ES", ["LP"] = "PT", ["GC"] = "ES",
        ["ES"] = "SE", ["HA"] = "ET", ["ET"] = "DE", ["EV"] = "LV", ["EY"] = "LT", ["FA"] = "ZA", ["FC"] = "CG", ["FD"] = "SZ",
        ["FE"] = "CF", ["FG"] = "GQ", ["FH"] = "SH", ["FI"] = "MU", ["FJ"] = "IO", ["FK"] = "CM", ["FL"] = "ZM", ["PT"] = "FM",
        ["VR"] = "MV", ["FO"] = "GA", ["FP"] = "ST", ["FQ"] = "MZ", ["LF"] = "FR", ["FS"] = "SC", ["FT"] = "TD", ["FV"] = "ZW",
        ["KF"] = "US", ["FW"] = "MW", ["FX"] = "LS", ["FY"] = "NA", ["GA"] = "ML", ["GB"] = "GM", ["GE"] = "ES", ["SO"] = "GF",
        ["GF"] = "SL", ["GG"] = "GW", ["GL"] = "LR", ["GM"] = "MA", ["GO"] = "SN", ["GQ"] = "MR", ["LG"] = "GR", ["MG"] = "GT",
        ["GU"] = "GN", ["GV"] = "CV", ["GX"] = "GN", ["SY"] = "GY", ["SM"] = "SR", ["HB"] = "BI", ["HD"] = "DJ", ["HL"] = "LY",
        ["MH"] = "HN", ["LD"] = "HR", ["HR"] = "RW", ["HS"] = "SD", ["HT"] = "TZ", ["LH"] = "HU", ["HU"] = "UG", ["KG"] = "US",
        ["WI"] = "ID", ["WR"] = "ID", ["LL"] = "IL", ["VO"] = "IN", ["VE"] = "IN", ["VA"] = "IN", ["VI"] = "IN", ["OR"] = "IQ",
        ["KQ"] = "IQ", ["OI"] = "IR", ["LI"] = "IT", ["OJ"] = "JO", ["RO"] = "JP", ["KJ"] = "US", ["KB"] = "US", ["KE"] = "US",
        ["KL"] = "US", ["KR"] = "US", ["KS"] = "US", ["KM"] = "US", ["UC"] = "KG", ["UA"] = "KZ", ["VD"] = "KH", ["KO"] = "US",
        ["KP"] = "US", ["KK"] = "US", ["KX"] = "US", ["ZK"] = "KP", ["KV"] = "US", ["KW"] = "US", ["KY"] = "US", ["XA"] = "KZ",
        ["KZ"] = "US", ["VL"] = "LA", ["LA"] = "AL", ["LJ"] = "SI", ["LM"] = "MT", ["LO"] = "AT", ["MM"] = "MX", ["LR"] = "RO",
        ["LZ"] = "SK", ["LT"] = "TR", ["LU"] = "MD", ["LW"] = "MK", ["LX"] = "GI", ["LY"] = "RS", ["MB"] = "TC", ["MD"] = "DO",
        ["MK"] = "JM", ["ML"] = "CR", ["VY"] = "MM", ["ZM"] = "MN", ["MN"] = "NI", ["MS"] = "SV", ["MT"] = "HT", ["MW"] = "KY",
        ["MX"] = "MX", ["NW"] = "NC", ["NC"] = "CK", ["NF"] = "FJ", ["NG"] = "KI", ["NI"] = "NU", ["NL"] = "WF", ["VN"] = "NP",
        ["NS"] = "WS", ["NT"] = "PF", ["NV"] = "VU", ["NZ"] = "NZ", ["OB"] = "BH", ["OK"] = "KW", ["OL"] = "LB", ["OO"] = "OM",
        ["OP"] = "PK", ["OS"] = "SY", ["OT"] = "QA", ["OY"] = "YE", ["OZ"] = "AU", ["PC"] = "KI", ["SP"] = "PE", ["PF"] = "US",
        ["PG"] = "MP", ["RP"] = "PH", ["PH"] = "US", ["PK"] = "MH", ["PL"] = "KI", ["PM"] = "UM", ["PW"] = "UM", ["SG"] = "PY",
        ["RK"] = "KR", ["RC"] = "TW", ["RJ"] = "JP", ["XI"] = "RU", ["UW"] = "RU", ["UN"] = "RU", ["UI"] = "RU", ["US"] = "RU",
        ["UL"] = "RU", ["UU"] = "RU", ["XR"] = "RU", ["XN"] = "RU", ["XW"] = "RU", ["UR"] = "RU", ["XH"] = "RU", ["XL"] = "RU",
        ["XS"] = "RU", ["SF"] = "FK", ["SU"] = "UY", ["SV"] = "VE", ["TB"] = "BB", ["TC"] = "AU", ["TD"] = "DM", ["TF"] = "GP",
        ["TG"] = "GD", ["TI"] = "VI", ["TJ"] = "PR", ["TK"] = "KN", ["TL"] = "LC", ["UT"] = "TM", ["TN"] = "BQ", ["TQ"] = "AI",
        ["TR"] = "MS", ["TT"] = "TT", ["TU"] = "VG", ["TV"] = "VC", ["TX"] = "BM", ["UK"] = "UA", ["UZ"] = "UZ", ["UG"] = "GE",
        ["UO"] = "RU", ["XU"] = "RU", ["VC"] = "LK", ["VG"] = "BD", ["VH"] = "HK", ["VM"] = "MO", ["VV"] = "VN", ["VQ"] = "BT",
        ["WB"] = "MY", ["WM"] = "MY", ["WP"] = "TL", ["WS"] = "SG", ["YI"] = "AU", ["YQ"] = "AU", ["YT"] = "AU", ["YU"] = "AU",
        ["YV"] = "AU", ["YX"] = "AU", ["YY"] = "AU", ["YZ"] = "AU", ["ZH"] = "CN", ["ZJ"] = "CN",
    };

    /// <summary>
    /// Whole four-letter codes that are checked before Prefix, so an entry here overrides its
    /// prefix. For example, "EGJJ" gives "JE" even though prefix "EG" maps to "GB".
    /// </summary>
    static readonly Dictionary<string, string> Exact = new(StringComparer.Ordinal)
    {
        ["EGJA"] = "GG", ["EGJB"] = "GG", ["EGJJ"] = "JE", ["EGNS"] = "IM", ["EGYP"] = "FK", ["EKVG"] = "FO",
        ["FMCH"] = "KM", ["FMCI"] = "KM", ["FMCV"] = "KM", ["FMCZ"] = "YT", ["FMEE"] = "RE", ["FMEP"] = "RE",
        ["GMMA"] = "EH", ["GMMH"] = "EH", ["GMML"] = "EH", ["HSSM"] = "SS", ["HSWW"] = "SS", ["LFVP"] = "PM",
        ["LYPG"] = "ME", ["LYTV"] = "ME", ["GMAR"] = "EH", ["NFTF"] = "TO", ["NFTL"] = "TO", ["NFTV"] = "TO",
        ["NGFU"] = "TV", ["NSTU"] = "AS", ["NZSP"] = "AQ", ["NZWD"] = "AQ", ["PGUA"] = "GU", ["PGUM"] = "GU",
        ["PTRO"] = "PW", ["TFFF"] = "MQ", ["TFFG"] = "MF", ["TFFJ"] = "BL", ["TNCA"] = "AW", ["TNCC"] = "CW",
        ["TNCM"] = "SX", ["UAFW"] = "KG", ["UMKK"] = "RU", ["UTDD"] = "TJ", ["UTDK"] = "TJ", ["UTDL"] = "TJ",
        ["UTDT"] = "TJ", ["WBSB"] = "BN", ["YPCC"] = "CC", ["YPXM"] = "CX", ["YSNF"] = "NF",
    };
}
