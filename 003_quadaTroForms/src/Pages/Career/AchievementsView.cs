/*
 * Renders the career save's achievements as a four-column table inside a titled panel, and lets
 * the user claim a reward from a row's button. Show takes a snapshot of the achievements into
 * rows. That same list builds the table cells and maps a clicked row index back to the achievement
 * Id passed to ClaimAchievementAsync. The panel title also shows how many are unlocked out of the
 * total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Career;
using quadaTro.Core.I18n;
using quadaTro.Core.State;
using quadaTro.Functions.Career;

namespace quadaTro.Forms.Pages.Career;

/// <summary>
/// 成就百科：列出全部成就、进度与奖励；达成后可领取现金 / 技能点 / 能量加成。
/// </summary>
public sealed class AchievementsView : CareerView
{
    private readonly SkTable table;
    private readonly SkPanel panel;
    /// <summary>
    /// Snapshot from the last Show; the click handler indexes into it, so its order must match the
    /// table's rows. It starts empty, so a click before the first Show fails the range check.
    /// </summary>
    private List<Achievement> rows = [];

    public AchievementsView(CareerFunctions functions, CareerStore store) : base(functions, store)
    {
        table = new SkTable();
        // The last column has an empty header and holds the claim button, the claimed tag or a
        // blank cell.
        table.SetColumns(new SkColumn((UiText)"career.achievement.title", 0f, System.Drawing.ContentAlignment.MiddleLeft),
            new SkColumn((UiText)"career.progress", 110f, System.Drawing.ContentAlignment.MiddleLeft),
            new SkColumn((UiText)"career.reward", -1f, System.Drawing.ContentAlignment.MiddleLeft),
            new SkColumn(UiText.Raw(""), -1f, System.Drawing.ContentAlignment.MiddleCenter));
        // The column index is not checked, and clicks with a row outside the current snapshot are
        // dropped; the claim's outcome reaches the view through the next Show.
        table.CellButtonClick += async (row, col) => { if (row >= 0 && row < this.rows.Count) await this.Functions.ClaimAchievementAsync(this.rows[row].Id); };
        var scroll = new ScrollStack { Gap = 0f };
        scroll.Add(table, FlexSize.Content);
        panel = new SkPanel { Title = (UiText)"career.achievements", Content = scroll };
        Add(panel, FlexSize.Fill(1f), 0f);
    }

    public override void Show(CareerState s)
    {
        if (s == null) return;
        // ToList builds a new list, so the row indices used by the click handler stay aligned with
        // the cells built below.
        rows = s.Achievements.ToList();
        var unlocked = rows.Count(a => a.Unlocked);
        // Example: 3 unlocked of 12 gives the hint text followed by "   ·   3 / 12".
        panel.TitleRight = UiText.Raw(Tr.T("career.achievementsHint") + "   ·   " + unlocked + " / " + rows.Count);
        // Progress is read as a percentage: 45 gives a 0.45 bar labelled "45%". An unlocked
        // achievement shows a full success bar instead. In the last cell Claimed is tested first,
        // so a claimed row shows a tag, an unlocked unclaimed row shows the claim button, and any
        // other row stays blank.
        table.SetRows(rows.Select(a => new[]
        {
            SkCell.Of(Tr.T("career.ach." + a.Id), Tr.T("career.ach." + a.Id + ".detail")),
            a.Unlocked
                ? SkCell.ProgressOf(1f, Tr.T("career.ach.done"), Kind.Success)
                : SkCell.ProgressOf(a.Progress / 100f, a.Progress + "%", Kind.Primary),
            SkCell.Of(Reward(a)),
            a.Claimed ? SkCell.TagOf(Tr.T("career.ach.claimed"))
            : a.Unlocked ? SkCell.ButtonOf(Tr.T("career.ach.claim"), Kind.Primary)
            : SkCell.Of(""),
        }));
    }

    /// <summary>
    /// Cash rewards go through Money; "skip" and "energy" fill localized templates with the value;
    /// any other RewardType yields empty text.
    /// </summary>
    private static string Reward(Achievement a) => a.RewardType switch
    {
        "cash" => Money(a.RewardValue),
        "skip" => Tr.F("career.ach.rewardSkip", ("value", a.RewardValue)),
        "energy" => Tr.F("career.ach.rewardEnergy", ("value", a.RewardValue)),
        _ => "",
    };
}
