/*
 * Shows the cabin's passengers as a scrolling table under a fixed header that holds a count label
 * and a three-way filter. Fill rebuilds both the count and every row from CabinManifest.Passengers
 * in these cases: the filter changes, Refresh is called, the manifest changes, the language
 * changes, or the sim raises UiChanged while the view is shown. TopNeed picks the strongest of six
 * needs and serves both the "needs" filter and the last column.
 */
using System;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;

namespace quadaTro.Forms.Pages.Pax.Parts;

/// <summary>乘客名单视图（PAX-UI-012）：表头计数 + 筛选 + 满意度进度条 + 最大需求。
/// 表头行固定，表放在 ScrollStack 里滚动。</summary>
internal sealed class ManifestView : Flex, ILiveView
{
    private readonly SkTable table;
    private readonly SkLabel count;
    private readonly SkTabStrip filter;   // 全部 / 不满意 / 有诉求（PAX-UI-029）

    /// <summary>
    /// Builds the header and table, then calls Fill once so the view has rows before any event
    /// fires.
    /// </summary>
    public ManifestView()
    {
        Gap = 4;
        count = new SkLabel { FontPx = 9, Engraved = true };
        filter = new SkTabStrip { Style = SkStripStyle.Bevel, FontPx = 10, Pad = 2, Gap = 2 };
        // Fill tests SelectedIndex against 1 and 2, so reordering these items changes which filter
        // each tab applies.
        filter.SetItems("pax.filter.all", "pax.filter.unhappy", "pax.filter.needs");
        filter.SelectedIndex = 0;
        filter.SelectedChanged += (_, _) => Fill();
        var head = new Flex { Horizontal = true, Gap = 6 };
        head.Add(count, FlexSize.Content).Add(new Flex(), FlexSize.Fill(1)).Add(filter, FlexSize.Content, cross: 24);

        table = new SkTable { SelectableRows = true };
        // The order of these eight columns must match the eight cells built per row in Fill.
        table.SetColumns(
            new SkColumn("pax.col.seat"),
            new SkColumn("pax.col.name", 0f),
            new SkColumn("pax.col.age", -1f, System.Drawing.ContentAlignment.MiddleRight),
            new SkColumn("pax.col.type", -1f, System.Drawing.ContentAlignment.MiddleCenter),
            new SkColumn("pax.col.party"),
            new SkColumn("pax.col.status", 0f),
            new SkColumn("pax.satisfaction", 96f),
            new SkColumn("pax.col.need"));
        var scroll = new ScrollStack { Gap = 0, RightPad = 0, BottomPad = 0 };
        scroll.Add(table, FlexSize.Content);
        Add(head, FlexSize.Px(27));
        Add(scroll, FlexSize.Fill(1));
        Fill();
        Tr.LanguageChanged += (_, _) => Fill();
        CabinManifest.Changed += Fill;
        // Sim updates refill only while the view is shown, but manifest and language changes
        // refill at any time.
        CabinSim.UiChanged += () => { if (IsShown) Fill(); };
    }

    public void Refresh() => Fill();

    private static string? TopNeed(CabinPassenger p)
    {
        // OrderByDescending is stable, so on ties the earlier entry wins: Thirst 60 and Hunger 60
        // gives "thirst".
        var top = new[]
        {
            ("thirst", p.Thirst), ("hunger", p.Hunger), ("toilet", p.Toilet),
            ("boredom", p.Boredom), ("anxiety", p.Anxiety), ("tired", p.Tired),
        }.OrderByDescending(n => n.Item2).First();
        // A top need below 50 counts as none. For example, a maximum of 49 returns null, which
        // shows as "--" and is excluded by the "needs" filter.
        return top.Item2 >= 50 ? top.Item1 : null;
    }

    private void Fill()
    {
        // Passengers without a name are skipped, so the count can be lower than
        // CabinManifest.Manifested even with no filter applied.
        var rows = CabinManifest.Passengers.Where(p => p.Name != null);
        if (filter.SelectedIndex == 1) rows = rows.Where(p => p.Satisfaction < 50);   // 不满意
        if (filter.SelectedIndex == 2) rows = rows.Where(p => TopNeed(p) != null);    // 有诉求
        // Materialised once so the count and the rows come from the same filtered set.
        var list = rows.ToList();
        count.Text = UiText.Raw(Tr.F("pax.manifest.count", ("count", list.Count), ("total", CabinManifest.Manifested)));
        // 满意度用进度条表示（PAX-UI-012）
        table.SetRows(list.Select(p =>
        {
            var top = TopNeed(p);
            return new[]
            {
                SkCell.Of(p.Seat), SkCell.Of(p.Name), SkCell.Of(p.Age.ToString()),
                SkCell.TagOf(p.Ptc, p.Ptc == "ADT" ? Controls.Kind.Neutral : Controls.Kind.Info),
                SkCell.Of(Tr.T("pax.party." + (p.PartyKind ?? "solo")), "#" + p.Party),
                SkCell.Of(Tr.T("pax.status." + p.Status)),
                SkCell.ProgressOf(p.Satisfaction / 100f, p.Satisfaction.ToString(),
                    p.Satisfaction >= 70 ? Controls.Kind.Success
                    : p.Satisfaction >= 45 ? Controls.Kind.Info : Controls.Kind.Danger),
                top == null ? SkCell.Of("--")
                    : SkCell.TagOf(Tr.T("pax.need." + top), Controls.Kind.Danger),
            };
        }).ToArray());
    }
}
