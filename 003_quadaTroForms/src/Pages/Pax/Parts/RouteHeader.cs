/*
 * Builds the route strip shown above the passenger pages: origin flag and airport, the flight
 * number with aircraft code and block time, then arrival flag and airport. The constructor lays
 * out the children, fills them at once, and refills them whenever the cabin manifest or the UI
 * language changes. Fill reads the current cabin setup and calls Show for each airport. Show looks
 * the airport up in the optional navigation data, then builds the title and ranked subtitle
 * candidates from localized texts, a lazily loaded Countries.json table and a lazily built
 * country-name-to-ISO map. Unhook must be called to drop the two static event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using quadaTro.Controls;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.Data;
using quadaTro.Core.I18n;
using quadaTro.Core.Nav;
using quadaTro.Functions.Pa;

namespace quadaTro.Forms.Pages.Pax.Parts
{
    /// <summary>航线条：国旗 + 机场 → 航班 → 国旗 + 机场，当前航班/机型/轮挡时间。</summary>
    internal sealed class RouteHeader : Flex
    {
        /// <summary>
        /// Optional airport database; when it is null or unavailable, Show falls back to the bare
        /// ICAO code and localized texts only.
        /// </summary>
        private readonly INavData? nav;
        private readonly PaTexts? texts;
        private readonly SkKey originFlag, arrivalFlag;
        private readonly SkTitleBlock origin, arrival, flight;

        public RouteHeader(INavData? nav, PaTexts? texts)
        {
            // Children are added in on-screen order: flag, origin, arrow, flight, arrow, flag,
            // arrival. The flags are fixed at 40 px and the airport blocks share the leftover
            // width.
            this.nav = nav; this.texts = texts;
            Horizontal = true; Gap = 8;
            originFlag = Flag(); arrivalFlag = Flag();
            origin = new SkTitleBlock();
            arrival = new SkTitleBlock();
            flight = new SkTitleBlock();
            var arrow1 = new SkLabel { Text = UiText.Raw("→"), FontPx = 14, Align = ContentAlignment.MiddleCenter };
            var arrow2 = new SkLabel { Text = UiText.Raw("→"), FontPx = 14, Align = ContentAlignment.MiddleCenter };
            Add(originFlag, FlexSize.Px(40), 34).Add(origin, FlexSize.Fill(), 0)
               .Add(arrow1, FlexSize.Px(16), 0).Add(flight, FlexSize.Content, 0)
               .Add(arrow2, FlexSize.Px(16), 0).Add(arrivalFlag, FlexSize.Px(40), 34).Add(arrival, FlexSize.Fill(), 0);
            // Fill runs once here so the header shows data before any change event fires.
            Fill();
            // These are static events, so they hold this instance until Unhook removes the
            // handlers.
            CabinManifest.Changed += Fill;
            Tr.LanguageChanged += OnLanguageChanged;
        }

        private void OnLanguageChanged(object? sender, EventArgs e) => Fill();

        /// <summary>
        /// Removes the manifest and language handlers. The window calls it when it rebuilds or
        /// closes, so a dropped header is not kept alive and refilled.
        /// </summary>
        public void Unhook()
        {
            CabinManifest.Changed -= Fill;
            Tr.LanguageChanged -= OnLanguageChanged;
        }

        private static SkKey Flag() => new SkKey { HitTestVisible = false, PaddingX = 4, IconSize = 22 };

        private void Fill()
        {
            var c = CabinSetup.Current;
            Show(c.OriginIcao, originFlag, origin);
            Show(c.ArrivalIcao, arrivalFlag, arrival);
            var layout = LayoutLibrary.Resolve(c).Code;
            // An empty flight number shows "--". The subtitle is the aircraft code, or the layout
            // code when that is empty, followed by the block time. The whole hours are truncated
            // by the int cast and the minutes are padded to two digits, so TotalHours 2.75 with
            // Minutes 45 gives "2:45".
            flight.Title = UiText.Raw(c.Flight.Length > 0 ? c.Flight : "--");
            flight.Subtitle = UiText.Raw((c.AircraftCode.Length > 0 ? c.AircraftCode : layout) + " · " + (int)c.Block.TotalHours + ":" + c.Block.Minutes.ToString("00"));
        }

        private void Show(string? icao, SkKey flag, SkTitleBlock block)
        {
            NavAirport? a = null;
            // The lookup runs only with available nav data and a non-empty code. Any exception
            // leaves the airport null, so one bad lookup still lets the rest of the header fill.
            try { a = nav != null && nav.IsAvailable && !string.IsNullOrEmpty(icao) ? nav.Airport(icao!) : null; }
            catch (Exception) { a = null; }
            var iso = Iso2(a?.Country);
            flag.Emoji = SkEmoji.Flag(iso);
            flag.Visible = flag.Emoji.Length > 0;
            // The title is the upper-cased ICAO code plus the IATA code when known, so "abcd" with
            // IATA "XYZ" gives "ABCD · XYZ". A null or empty ICAO gives "--".
            var iata = (icao ?? "").ToUpperInvariant() + (a != null && !string.IsNullOrEmpty(a.Iata) ? " · " + a.Iata : "");
            block.Title = UiText.Raw(iata.Length > 0 ? iata : "--");
            // 第二行："机场名 · 城市・国家"，均按当前语言本地化；缺失时回退数据库英文名。
            var lang = AppLanguages.Of(Tr.Language).Voice;
            string airportName = Safe(() => texts?.AirportName(icao, lang)) ?? Title(a?.Name);
            string city = Safe(() => texts?.CityName(icao, lang)) ?? Title(a?.City);
            string country = CountryName(iso, Tr.Language) ?? Title(a?.Country);
            var parts = new[] { city, country }.Where(x => !string.IsNullOrEmpty(x));
            var joined = string.Join(Tr.Language == AppLanguage.Chinese || Tr.Language == AppLanguage.TraditionalChinese ? "・" : ", ", parts);
            // The candidates run from longest to shortest: name with place, name alone, place
            // alone, city alone. Empty entries and duplicates are removed, and DefaultIfEmpty
            // keeps the list at one entry at least.
            var cand = new[] { string.Join(" · ", new[] { airportName, joined }.Where(x => !string.IsNullOrEmpty(x))), airportName, joined, city };
            block.SubtitleChoices = cand.Where(x => !string.IsNullOrEmpty(x)).Distinct().DefaultIfEmpty("").ToList();
        }

        private static string? Safe(Func<string?> f)
        {
            // Blank results and thrown exceptions both become null, so the caller's ?? falls
            // through to the database name.
            try { var s = f(); return string.IsNullOrWhiteSpace(s) ? null : s!.Trim(); }
            catch (Exception) { return null; }
        }

        /// <summary>Countries.json 中的国家本地化名称。</summary>
        private static Dictionary<string, Dictionary<string, string>>? countries;
        private static string? CountryName(string? iso, AppLanguage language)
        {
            if (string.IsNullOrEmpty(iso)) return null;
            // The table is loaded once. If reading or parsing fails it stays empty and is not
            // retried, so every later lookup returns null. Country codes match case-insensitively,
            // while the inner language-code keys are case-sensitive.
            if (countries == null)
            {
                countries = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
                try
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppData.Directory, "Countries.json")));
                    foreach (var entry in doc.RootElement.EnumerateObject())
                        countries[entry.Name] = entry.Value.EnumerateObject().ToDictionary(x => x.Name, x => x.Value.GetString()!);
                }
                catch (Exception) { }
            }
            return countries.TryGetValue(iso, out var names) && names.TryGetValue(AppLanguages.Of(language).Code, out var name) ? name : null;
        }

        /// <summary>
        /// The text is lower-cased first because ToTitleCase leaves all-capital words unchanged, so
        /// "NEW YORK" becomes "New York".
        /// </summary>
        private static string Title(string? upper) => string.IsNullOrWhiteSpace(upper) ? ""
            : CultureInfo.InvariantCulture.TextInfo.ToTitleCase(upper!.Trim().ToLowerInvariant());

        /// <summary>国名 → ISO 双字母；用框架区域表加少量补充别名。</summary>
        private static Dictionary<string, string>? isoByName;
        private static string Iso2(string? country)
        {
            if (string.IsNullOrWhiteSpace(country)) return "";
            if (isoByName == null)
            {
                // The aliases are inserted first and the culture loop skips keys already present,
                // so the aliases take priority over the framework's English region names.
                var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                {
                    ["HONG KONG"] = "HK", ["MACAU"] = "MO", ["MACAO"] = "MO", ["TAIWAN"] = "TW",
                    ["UNITED STATES"] = "US", ["USA"] = "US", ["RUSSIA"] = "RU", ["SOUTH KOREA"] = "KR",
                    ["KOREA, SOUTH"] = "KR", ["NORTH KOREA"] = "KP", ["VIETNAM"] = "VN", ["UNITED KINGDOM"] = "GB",
                    ["IRAN"] = "IR", ["LAOS"] = "LA", ["SYRIA"] = "SY", ["CZECH REPUBLIC"] = "CZ"
                };
                foreach (var c in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
                {
                    // Some culture names are not valid region names, and RegionInfo throws
                    // ArgumentException for them; those cultures are skipped.
                    try { var r = new RegionInfo(c.Name); if (r.TwoLetterISORegionName.Length == 2 && !map.ContainsKey(r.EnglishName)) map[r.EnglishName] = r.TwoLetterISORegionName; }
                    catch (ArgumentException) { }
                }
                isoByName = map;
            }
            var key = country.Trim();
            if (isoByName.TryGetValue(key, out var iso)) return iso;
            // When there is no exact match, the first entry where either name starts with the
            // other is used, in dictionary enumeration order. When nothing matches, the result is
            // "", which leaves the flag hidden.
            var kv = isoByName.FirstOrDefault(kv => kv.Key.StartsWith(key, StringComparison.OrdinalIgnoreCase) || key.StartsWith(kv.Key, StringComparison.OrdinalIgnoreCase));
            return kv.Value ?? "";
        }
    }
}
