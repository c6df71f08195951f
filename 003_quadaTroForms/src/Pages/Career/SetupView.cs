/*
 * Builds the career creation form: pilot name, country, a generated pilot code, a starter airline
 * with its base, and a training rating whose training cost and exam fee are shown. Show groups the
 * store's eligible offers by country and fills the country list. A country change regenerates the
 * code and rebuilds the airline pool. An airline change rebuilds the base and rating lists, and a
 * rating change refreshes the cost text and the create button. The lists countries, pool and
 * ratings stay index-aligned with the country, company and rating controls, so every selected
 * index is bounds-checked against them before use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using quadaTro.Controls;
using quadaTro.Core;
using I18n = quadaTro.Core.I18n;
using quadaTro.Core.Career;
using quadaTro.Core.State;
using quadaTro.Functions.Career;

namespace quadaTro.Forms.Pages.Career;

public sealed class SetupView : CareerView
{
    private readonly SkTextBox name;
    private readonly SkTextBox code;
    private readonly SkSelect country;
    private readonly SkSelect company;
    private readonly SkSelect hub;
    private readonly SkTabStrip rating;
    private readonly SkLabel companySummary;
    private readonly SkLabel ratingDetail;
    private readonly SkKey create;
    private List<(string Name, string Iso, string Region)> countries = [];
    private List<AirlineOffer> pool = [];
    private List<string> ratings = [];
    private readonly Random random = new();
    /// <summary>
    /// Count of pool entries from the selected country itself. BuildCompany compares it with
    /// pool.Count to decide whether the summary says that same-region foreign airlines were added.
    /// </summary>
    private int domesticCount;

    // 新公司池：优先给本国公司，不够再补同大区，固定上限 10。
    private const int DomesticEnough = 3;

    public SetupView(CareerFunctions functions, CareerStore store) : base(functions, store)
    {
        name = new SkTextBox { Placeholder = "career.pilotNamePlaceholder" };
        code = new SkTextBox { Mono = true, UpperCase = true, Placeholder = UiText.Raw("CN-123456") };
        var auto = Ui.Button("auto", "RefreshOutline", Kind.Default);
        auto.Click += (_, _) => code.Text = NewCode();
        country = new SkSelect();
        // The code prefix is the country's ISO, so a country change overwrites whatever code is in
        // the box and rebuilds the airline pool for the new country.
        country.SelectedChanged += (_, _) => { code.Text = NewCode(); BuildPool(); };
        company = new SkSelect();
        company.SelectedChanged += (_, _) => BuildCompany();
        hub = new SkSelect();
        rating = new SkTabStrip { Style = SkStripStyle.Segmented, FontPx = 10f, Pad = 2f, Gap = 2f };
        rating.SelectedChanged += (_, _) => ShowRating();
        companySummary = Ui.Muted(UiText.Raw(""), fontPx: 10f, wrap: true);
        ratingDetail = Ui.Muted(UiText.Raw(""), fontPx: 10f, wrap: true);
        create = Ui.Primary("career.createProfileAction", "CheckmarkCircleOutline");
        create.Click += async (_, _) => await Create();

        var left = new Flex { Gap = 8f };
        left.Add(Ats("career.pilotName", name), FlexSize.Px(26f));
        left.Add(Ats("career.countryRegion", country), FlexSize.Px(26f));
        left.Add(Ats("career.pilotCode", code, auto), FlexSize.Px(26f));
        left.Add(Ats("career.initialCompany", company), FlexSize.Px(26f));
        left.Add(companySummary, FlexSize.Content);
        left.Add(Ats("career.baseSelection", hub), FlexSize.Px(26f));
        left.Add(Ui.Muted("career.setupLocationHint", fontPx: 10f, wrap: true), FlexSize.Content);
        left.Add(Ats("career.sponsoredTrainingDebt", rating), FlexSize.Px(26f));
        left.Add(ratingDetail, FlexSize.Content);
        var tour = new SkPanel { Title = "career.profileSetupTitle", TitleRight = "career.profileSetupSubtitle", Content = left };

        var right = new Flex { Gap = 6f };
        right.Add(new SkAlert { Kind = Kind.Info, Title = "career.starterRuleNoLicenseTitle", Text = "career.starterRuleNoLicenseDetail" }, FlexSize.Content)
            .Add(new SkAlert { Kind = Kind.Info, Title = "career.starterRuleSmallAirlineTitle", Text = "career.starterRuleSmallAirlineDetail" }, FlexSize.Content)
            .Add(new SkAlert { Kind = Kind.Warn, Title = "career.starterRuleDebtTitle", Text = "career.starterRuleDebtDetail" }, FlexSize.Content)
            .Add(new Flex(), FlexSize.Fill(1f))
            .Add(create, FlexSize.Px(30f));
        var rules = new SkPanel { Title = "career.starterRules", Content = right };
        var columns = new Flex { Horizontal = true, Gap = 4f };
        columns.Add(tour, FlexSize.Fill(1.4f)).Add(rules, FlexSize.Fill(1f));
        Add(columns, FlexSize.Fill(1f));
    }

    public override void Show(CareerState s)
    {
        // 全部可选的公司，按国家归组。
        var available = Store.Offers.Where(o => o.Eligible && o.Country.Length > 0)
            .GroupBy(o => o.Country, StringComparer.OrdinalIgnoreCase)
            .Select(g => (g.Key, Iso(g.Key), g.First().Region))
            .OrderBy(c => c.Key, StringComparer.OrdinalIgnoreCase).ToList();
        // With no eligible offers at all, the previous lists and options are left untouched.
        if (available.Count == 0) return;
        // The old selection's name is read before countries is replaced, so the same country stays
        // selected across refreshes even if the list order changes. On the first show the language
        // default is used.
        var keep = country.SelectedIndex >= 0 && country.SelectedIndex < countries.Count
            ? countries[country.SelectedIndex].Name
            : DefaultCountry();
        countries = available;
        // If the kept name is no longer present, FindIndex gives -1 and Math.Max falls back to the
        // first country.
        var picked = Math.Max(0, countries.FindIndex(c => string.Equals(c.Name, keep, StringComparison.OrdinalIgnoreCase)));
        country.SetOptions(countries.Select(c => UiText.Raw(c.Name)), picked);
        // A code is generated only when the box is empty, so a typed code survives a refresh.
        if (string.IsNullOrWhiteSpace(code.Text)) code.Text = NewCode();
        BuildPool();
    }

    /// <summary>
    /// English country names picked by UI language; Show compares them case-insensitively with
    /// offer countries and falls back to index 0 if there is no match.
    /// </summary>
    private static string DefaultCountry() => I18n.Tr.Language switch
    {
        I18n.AppLanguage.ChineseSimplified => "China",
        I18n.AppLanguage.Japanese => "Japan",
        I18n.AppLanguage.German => "Germany",
        I18n.AppLanguage.French => "France",
        I18n.AppLanguage.Spanish => "Spain",
        I18n.AppLanguage.Korean => "South Korea",
        _ => "United States"
    };

    // 国家名 → 两位 ISO。优先走 .NET 内置 RegionInfo（拿英文国名精确匹配，美国就是 US）；
    // 匹配不到时才退回取英文名的前两个字母，绝不为此拦住创建。
    private static string Iso(string countryName)
    {
        // Scans every specific culture for a region whose English name matches, and this runs once
        // per country group on each Show.
        foreach (var region in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
        {
            try
            {
                var info = new RegionInfo(region.Name);
                if (string.Equals(info.EnglishName, countryName, StringComparison.OrdinalIgnoreCase))
                    return info.TwoLetterISORegionName;
            }
            catch (ArgumentException) { }
        }
        // Fallback from letters only. A name such as "Atlantis" would give "AT", and a name with
        // fewer than two letters gives "XX".
        var letters = new string(countryName.Where(char.IsLetter).ToArray()).ToUpperInvariant();
        return letters.Length >= 2 ? letters.Substring(0, 2) : "XX";
    }

    /// <summary>
    /// Yields an empty tuple with "XX" when nothing is selected, so NewCode and Create still get a
    /// prefix.
    /// </summary>
    private (string Name, string Iso, string Region) Country
        => country.SelectedIndex >= 0 && country.SelectedIndex < countries.Count
            ? countries[country.SelectedIndex] : ("", "XX", "");

    /// <summary>
    /// The upper bound of Next is exclusive, so the number is always six digits (100000–999999),
    /// e.g. "US-482913".
    /// </summary>
    private string NewCode() => $"{Country.Iso}-{random.Next(100000, 1000000).ToString(Inv)}";

    private void BuildPool()
    {
        var c = Country;
        // Only eligible airlines that offer at least one training rating can enter the pool.
        // Airlines whose tier is neither 1 nor 2 are never offered.
        var all = Store.Offers.Where(o => o.Eligible && o.SupportedTrainingRatings.Count > 0).ToList();
        var domestic = all.Where(o => o.Country == c.Name && o.Tier == 1)
            .Concat(all.Where(o => o.Country == c.Name && o.Tier == 2)).ToList();
        // 本国公司够数就不再掺入同大区公司。只有本国不够时才补同大区的，并在说明文字里注明。
        var regional = domestic.Count >= DomesticEnough ? Enumerable.Empty<AirlineOffer>()
            : all.Where(o => o.Country != c.Name && o.Region == c.Region && o.Tier == 1)
                .Concat(all.Where(o => o.Country != c.Name && o.Region == c.Region && o.Tier == 2));
        // Example: 2 domestic and 12 regional airlines give a pool of 10 with domesticCount 2.
        // With 5 domestic, regional is empty and the pool is 5.
        pool = [.. domestic.Concat(regional).Take(10)];
        // Clamped because the domestic list can be longer than the 10-entry pool; 14 domestic
        // airlines give domesticCount 10 and no regional note.
        domesticCount = Math.Min(domestic.Count, pool.Count);
        company.SetOptions(pool.Select(o => UiText.Raw($"{o.Name} - {o.Country}  {Stars(o.Tier)}")),
            pool.Count > 0 ? 0 : -1);
        // An empty pool leaves the select with no selection and disabled, which makes Company
        // null.
        company.Enabled = pool.Count > 0;
        // Refreshes the summary, base and rating lists for the newly selected first entry.
        BuildCompany();
    }

    private AirlineOffer? Company => company.SelectedIndex >= 0 && company.SelectedIndex < pool.Count
        ? pool[company.SelectedIndex] : null;

    private void BuildCompany()
    {
        var o = Company;
        // With no airline selected, the message is setupNoCompanies if any offer in the store
        // supports a training rating, otherwise setupNoSchedule. The dependent lists are then
        // cleared, and ShowRating disables create.
        if (o is null)
        {
            companySummary.Text = Store.Offers.Any(x => x.SupportedTrainingRatings.Count > 0)
                ? "career.setupNoCompanies" : "career.setupNoSchedule";
            hub.SetOptions([], -1);
            rating.SetItems([]);
            ratings = [];
            ShowRating();
            return;
        }
        // 按池里是否掺入了同大区的外国公司如实说明。
        string? poolNote = domesticCount >= pool.Count ? null
            : domesticCount == 0 ? "career.setupRegionalOnly" : "career.setupRegionalAdded";
        // Built from a lambda, so the translated pieces are taken from I18n.Tr whenever the text
        // is produced, not once here.
        companySummary.Text = UiText.From(() => o.Code + "  ·  " + o.Country + " / " + o.Region + "  ·  "
            + I18n.Tr.F("career.setupCompanySummary", ("legs", o.ContractLegs), ("bases", o.Hubs.Count))
            + (poolNote is null ? "" : Environment.NewLine + I18n.Tr.T(poolNote)));
        hub.SetOptions(o.Hubs.Select(UiText.Raw), 0);
        // Keeps the order of StarterRatings, filtered by what this airline trains and what is
        // currently available. It can be empty even with an airline selected, which leaves create
        // disabled.
        ratings = CareerRules.StarterRatings
            .Where(r => o.SupportedTrainingRatings.Contains(r) && CareerRules.IsRatingAvailable(r)).ToList();
        rating.SetItems(ratings.Select(UiText.Raw));
        rating.SelectedIndex = ratings.Count > 0 ? 0 : -1;
        ShowRating();
    }

    private void ShowRating()
    {
        // Resolves the selected rating through the same index-aligned ratings list.
        var r = rating.SelectedIndex >= 0 && rating.SelectedIndex < ratings.Count
            ? CareerRules.Rating(ratings[rating.SelectedIndex]) : null;
        ratingDetail.Text = r is null
            ? "career.setupNoExamFlights"
            : UiText.From(() => $"{r.Name}  {r.Code} {I18n.Tr.T("career.ratingTraining")}  ·  "
                + I18n.Tr.F("career.setup.debtDetail", ("training", Money(r.TrainingCost)), ("exam", Money(r.ExamFee))));
        // InvalidateMeasure 让 TabStrip 重新排布。
        create.Enabled = r is not null;
        InvalidateMeasure();
    }

    private async Task Create()
    {
        // Each selection is resolved with its own bounds check, and a missing airline, base or
        // rating is passed on as null. The name and code are not checked here.
        var o = Company;
        var r = rating.SelectedIndex >= 0 && rating.SelectedIndex < ratings.Count ? ratings[rating.SelectedIndex] : null;
        var h = o is not null && hub.SelectedIndex >= 0 && hub.SelectedIndex < o.Hubs.Count ? o.Hubs[hub.SelectedIndex] : null;
        await Run(create, () => Functions.CreateProfileAsync(name.Text, code.Text, Country.Iso, o, h, r));
    }

    // 一行：固定宽度的标签、填满剩余宽度的输入控件，以及可选的附加控件。
    internal static Flex Ats(UiText label, SkElement input, SkElement? extra = null)
    {
        // Label column fixed at 120px, the input fills the rest, and the optional extra control
        // takes its content width.
        var line = new Flex { Horizontal = true, Gap = 6f };
        line.Add(new SkLabel { Text = label, FontPx = 10f }, FlexSize.Px(120f), 18f).Add(input, FlexSize.Fill(1f), 26f);
        if (extra is not null) line.Add(extra, FlexSize.Content, 27f);
        return line;
    }
}
