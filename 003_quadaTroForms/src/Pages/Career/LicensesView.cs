/*
 * Lists every aircraft type rating from CareerRules.Ratings in one table, with its training cost,
 * exam fee, a proficiency bar and a status cell, and lets the player start training from that
 * cell. Show rebuilds both the rows list and the table from each CareerState snapshot. The button
 * handler reads the same rows list by index, so the two must stay in the same order. Starting
 * training asks for confirmation first and then calls CareerFunctions.StartTrainingAsync.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Career;
using quadaTro.Core.I18n;
using quadaTro.Core.State;
using quadaTro.Functions.Career;

namespace quadaTro.Forms.Pages.Career
{
    /// <summary>Aircraft type ratings - training / exam status and the proficiency ladder.</summary>
    public sealed class LicensesView : CareerView
    {
        private readonly SkTable table;
        /// <summary>
        /// Ratings in the order last passed to the table. The list is empty until the first
        /// non-null Show, so a click before then is dropped at the bounds check.
        /// </summary>
        private List<TypeRating> rows = new List<TypeRating>();

        public LicensesView(CareerFunctions functions, CareerStore store) : base(functions, store)
        {
            table = new SkTable();
            table.SetColumns(
                new SkColumn((UiText)"career.typeRatings", 0, ContentAlignment.MiddleLeft),
                new SkColumn((UiText)"career.licenseTraining", -1, ContentAlignment.MiddleRight),
                new SkColumn((UiText)"career.licenseExam", -1, ContentAlignment.MiddleRight),
                new SkColumn((UiText)"career.proficiency", 124, ContentAlignment.MiddleLeft),
                new SkColumn(UiText.Raw(""), -1, ContentAlignment.MiddleCenter));
            // The table's row index is mapped back through rows and the second argument is
            // ignored. The rating is therefore found by its position, not by the code carried on
            // the button cell.
            table.CellButtonClick += async (row, _) =>
            {
                if (row < 0 || row >= rows.Count)
                {
                    return;
                }
                var rating = rows[row];
                if (!Dialogs.Confirm(Tr.T("career.startTraining"),
                        Tr.F("career.license.confirm", ("name", rating.Name), ("cost", Money(rating.TrainingCost))), null, null, false, FindForm()))
                {
                    return;
                }
                await Functions.StartTrainingAsync(rating.Code);
            };

            var stack = new ScrollStack { Gap = 0 };
            stack.Add(table, FlexSize.Content);
            Add(new SkPanel { Title = (UiText)"career.licenses", TitleRight = (UiText)"career.licensesHint", Content = stack },
                FlexSize.Fill());
        }

        public override void Show(CareerState? s)
        {
            // A null snapshot leaves the table showing whatever it showed last.
            if (s is null)
            {
                return;
            }
            rows = CareerRules.Ratings.ToList();
            table.SetRows(rows.Select(r =>
            {
                // When the rating has no entry, state stays null and falls through to the later
                // branches.
                s.LicenseState.TryGetValue(r.Code, out var state);
                SkCell status;
                // Precedence is owned, then unavailable, then in training, then unaffordable, then
                // the start button. An owned rating shows as owned even when it is no longer
                // available, and the button appears only when no earlier case holds.
                if (state == "owned")
                {
                    status = SkCell.TagOf(Tr.T("career.owned"), Kind.Success);
                }
                else if (!CareerRules.IsRatingAvailable(r.Code))
                {
                    status = SkCell.TagOf(Tr.T("career.subscriptionOnly"), Kind.Warning);
                }
                else if (state == "training")
                {
                    status = SkCell.TagOf(Tr.T("career.training"), Kind.Primary);
                }
                else if (s.Balance < r.TrainingCost)
                {
                    status = SkCell.TagOf(Tr.T("career.err.insufficientBalance"), Kind.Warning);
                }
                else
                {
                    status = SkCell.ButtonOf(Tr.T("career.startTraining"), Kind.Primary, r.Code);
                }
                s.AircraftExperience.TryGetValue(r.Code, out var exp);
                return new[]
                {
                    SkCell.Of(r.Code, r.Aircraft),
                    SkCell.Of(Money(r.TrainingCost)),
                    SkCell.Of(Money(Functions.Engine.ExamFee(s, r.Code))),
                    Proficiency(exp, state),
                    status
                };
            }));
        }

        private static SkCell Proficiency(AircraftExperience? exp, string? state)
        {
            var hours = exp?.Hours ?? 0;
            // A rating with no recorded experience still gets a bar if it is owned or in training,
            // and that bar starts at 0 hours.
            if (exp is null && state != "owned" && state != "training")
            {
                return SkCell.Of("--");
            }
            // Level is 1-based against caps: level n fills from caps[n-2] (0 for level 1) up to
            // caps[n-1], and any level past the last threshold shows a full bar. For example, with
            // thresholds 10 and 50 and 30 hours at level 2, the bar is (30 - 10) / (50 - 10) =
            // 0.5.
            var level = CareerRules.ProficiencyLevel(hours);
            var caps = CareerRules.ProficiencyHours;
            var label = "Lv." + level + " · " + hours.ToString("0.0", Inv) + " h";
            if (level > caps.Length)
            {
                return SkCell.ProgressOf(1f, label, Kind.Success);
            }
            var floor = level >= 2 ? caps[level - 2] : 0;
            return SkCell.ProgressOf((float)((hours - floor) / (caps[level - 1] - floor)), label, Kind.Primary);
        }
    }
}
