/*
 * Lays out the passenger part of a flight settlement from one CabinFlightReport: a summary alert,
 * a satisfaction line chart, a category-effect table beside a pass/miss table, a service
 * statistics line, achievement badges and optional reviews. The parameterless constructor reads
 * CabinSim.Current.Report, and a null report is replaced by a new empty one. Everything is built
 * once in the constructor with no event subscriptions, so the view does not update afterwards.
 * Achievement state merges this flight's report with CabinHistory.Current.
 */
using System;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;

namespace quadaTro.Forms.Pages.Pax;

/// <summary>结算里的乘客服务段（PAX-SET-001…005）：满意度 + 旅行分调整 + 满意度折线 + 五类入账效果表 + 服务账明细 + 称号 + 评论。
/// 报告为空时按空报告显示。</summary>
public sealed class SettlementPaxView : Flex
{
    /// <summary>
    /// Sets the badge order and the earned/total count; a code missing from this list is never
    /// shown.
    /// </summary>
    private static readonly string[] AllAchievements =
        { "butter", "calmSkies", "fullOnTime", "perfectService", "longHaulDelight", "tourGuide", "lifeSaver", "loveInTheAir" };

    public SettlementPaxView() : this(CabinSim.Current.Report) { }

    public SettlementPaxView(CabinFlightReport report)
    {
        Gap = 4;
        ChildSize = FlexSize.Content;
        var r = report ?? new CabinFlightReport();
        // A positive value gets "+", a negative one the minus sign "−", and zero gets "±". For
        // example, -3 gives "−3" and 0 gives "±0".
        string sign = r.CareerAdjust > 0 ? "+" : r.CareerAdjust < 0 ? "−" : "±";
        string delta = sign + Math.Abs(r.CareerAdjust);
        // Zero adjustment still counts as success. The grade prefix appears only when
        // CabinGrade.Of is non-empty, and reputation only when it is at least 0.
        var summary = new SkAlert
        {
            Kind = r.CareerAdjust >= 0 ? Controls.Kind.Success : Controls.Kind.Warning,
            Icon = "PeopleOutline",
            Title = UiText.Raw((CabinGrade.Of(r).Length > 0 ? Tr.F("pax.settle.grade", ("grade", CabinGrade.Of(r))) + "  ·  " : "")
                              + Tr.F("pax.settle.adjust", ("value", delta))),
            Text = UiText.Raw(Tr.F("pax.settle.summary", ("avg", r.Average), ("pct", r.SatisfiedPercent), ("start", r.StartAverage))
                              + (r.Reputation >= 0 ? "  ·  " + Tr.F("pax.settle.reputation", ("value", r.Reputation)) : "")),
        };

        // 整机平均满意的逐段折线（PAX-SET-009，100% 取满格）
        var chart = new SkLineChart
        {
            XTitle = "pax.settle.minutes", YTitle = "pax.satisfaction",
            DefaultYMax = 100, YTickInterval = 20, XTickInterval = 30, MinXSpan = 60,
        };
        ToneColors tc = SkTheme.Of(Tone.Info);
        // Each curve value is plotted at x = index × 5, so 13 points span 0 to 60 minutes.
        chart.SetSeries(new SkLineSeries("pax.satisfaction", tc.Top, tc.Bottom)
        {
            Points = r.Curve.Select((v, i) => new System.Drawing.PointF(i * 5f, v)).ToArray(),
        });

        // 五类入账效果花表
        var effects = new SkTable();
        effects.SetColumns(
            new SkColumn("pax.col.category", 0f),
            new SkColumn("pax.settle.effect", -1f, System.Drawing.ContentAlignment.MiddleRight));
        // Categories whose absolute value is below 1 are dropped, and the rest are sorted
        // ascending so the largest losses come first.
        effects.SetRows(r.Categories.Where(kv => Math.Abs(kv.Value) >= 1).OrderBy(kv => kv.Value).Select(kv =>
        {
            // For example, -30 over 10 passengers shows "−3.0" as danger; with zero passengers the
            // value is 0, shown as "+0.0".
            double avg = r.Passengers > 0 ? kv.Value / r.Passengers : 0;   // 平均到每人的满意度点
            return new[] { SkCell.Of(Tr.T("pax.cat." + kv.Key)),
                           SkCell.TagOf((avg >= 0 ? "+" : "−") + Math.Abs(avg).ToString("0.0"),
                                        avg >= 0 ? Controls.Kind.Success : Controls.Kind.Danger) };
        }).ToArray());

        // 服务账明细（达成 / 未达成）
        var detail = new SkTable { ShowHeader = false };
        detail.SetColumns(new SkColumn(default, 0), new SkColumn(default, -1f, System.Drawing.ContentAlignment.MiddleLeft));
        // Dots in check keys become underscores to form the text key, so "a.b" looks up
        // "pax.check.a_b". Passed checks are listed first with ✓, then misses with ✗.
        detail.SetRows(r.Checks.Select(k => new[] { SkCell.Of(Tr.T("pax.check." + k.Replace('.', '_'))),
                                                    SkCell.TagOf("✓", Controls.Kind.Success) })
            .Concat(r.Misses.Select(k => new[] { SkCell.Of(Tr.T("pax.check." + k.Replace('.', '_'))),
                                                 SkCell.TagOf("✗", Controls.Kind.Danger) })).ToArray());

        // Sales, boarding, injury and taken-item segments are appended only when their counts are
        // positive.
        var serviceLine = new SkLabel { Text = UiText.Raw(Tr.F("pax.settle.service",
            ("served", r.Served), ("declined", r.Declined), ("short", r.OutOfStock),
            ("calls", r.CallsAnswered), ("slow", r.CallsSlow))
            + (r.Sold > 0 ? "  ·  " + Tr.F("pax.svc.salesStats", ("sold", r.Sold), ("revenue", r.Revenue.ToString("0.##"))) : "")
            + (r.BoardingMinutes > 0 ? "  ·  " + Tr.F("pax.settle.boarding", ("minutes", r.BoardingMinutes)) : "")
            + (r.Injured > 0 ? "  ·  " + Tr.F("pax.settle.injured", ("n", r.Injured)) : "")
            + (r.TakenCards + r.TakenMagazines > 0 ? "  ·  " + Tr.F("pax.settle.taken",
                   ("cards", r.TakenCards), ("magazines", r.TakenMagazines)) : "")),
            FontPx = 10, Bold = false, Wrap = true };

        var lists = new Flex { Horizontal = true, Gap = 4 };
        lists.Add(effects, FlexSize.Fill(1)).Add(detail, FlexSize.Fill(1));

        // 称号宝块（PAX-SET-005）：本次飞行赢得的 + 累计里已赢的都点亮，每行 4 个
        var ach = CabinHistory.Current.Achievements;
        var baoStrip = new Flex { Gap = 4 };
        // Assigned at i = 0 because 0 % 4 == 0, so no Add ever runs on the placeholder.
        Flex baoRow = null!;
        for (int i = 0; i < AllAchievements.Length; i++)
        {
            // A new row starts at indexes 0 and 4, giving two rows of four for the eight codes.
            if (i % 4 == 0)
            {
                var row = new Flex { Horizontal = true, Gap = 6 };
                baoRow = row;
                baoStrip.Add(row, FlexSize.Px(18));
            }
            string code = AllAchievements[i];
            bool flown = r.Achievements.Contains(code);
            bool prev = ach.Contains(code);
            // The star is filled if the code was earned on this flight or before. The tone is
            // success for this flight, info for an earlier win only, and neutral otherwise.
            baoRow.Add(new SkBadge { Text = UiText.Raw((flown || prev ? "★ " : "☆ ") + Tr.T("pax.ach." + code)),
                                     Tone = flown ? Tone.Success : prev ? Tone.Info : Tone.Neutral },
                       FlexSize.Content, cross: 16);
        }
        // A code won both earlier and on this flight is counted once.
        int earned = AllAchievements.Count(a => ach.Contains(a) || r.Achievements.Contains(a));

        Add(new SkDivider { Text = "pax.settle.title" }, FlexSize.Px(18))
            .Add(summary, FlexSize.Content)
            .Add(chart, FlexSize.Px(120))             // 满意度折线
            .Add(lists, FlexSize.Content)
            .Add(serviceLine, FlexSize.Content)
            .Add(new SkDivider { Text = UiText.Raw(Tr.T("pax.settle.achievements") + "  " + earned + " / " + AllAchievements.Length) }, FlexSize.Px(18))
            .Add(baoStrip, FlexSize.Content);
        if (r.Reviews.Count > 0)
        {
            var reviewTbl = new SkTable { ShowHeader = false };
            reviewTbl.SetColumns(new SkColumn(default, -1f), new SkColumn(default, 0f),
                                 new SkColumn(default, -1f, System.Drawing.ContentAlignment.MiddleLeft));
            // Draws Stars filled stars padded with hollow ones to five, so 3 gives ★★★☆☆. The tag
            // is "+" for 4 or more, "−" for 2 or fewer and "·" for 3.
            reviewTbl.SetRows(r.Reviews.Select(v => new[]
            {
                SkCell.Of(new string('★', v.Stars) + new string('☆', 5 - v.Stars)),
                SkCell.Of(Tr.T(v.TextKey), v.Name + "  ·  " + v.Seat),
                SkCell.TagOf(v.Stars >= 4 ? "+" : v.Stars <= 2 ? "−" : "·",
                             v.Stars >= 4 ? Controls.Kind.Success : v.Stars <= 2 ? Controls.Kind.Danger : Controls.Kind.Neutral),
            }).ToArray());
            Add(new SkDivider { Text = "pax.settle.reviews" }, FlexSize.Px(18))
                .Add(reviewTbl, FlexSize.Content);
        }
    }
}
